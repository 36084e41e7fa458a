/*
 * Holds a static table of special point texts, each keyed by a global puzzle number.
 */
using UnityEngine;


public static class TextRepo
{
    public class SpecialPoints
    {
        public int puzzleNumber;
        public string specialPointText;


        public SpecialPoints(int pN, string text)
        {
            puzzleNumber = pN;
            specialPointText = text;
        }

        /// <summary>
        /// Converts chapter and puzzle to a global number at 36 puzzles per chapter; for example,
        /// chapter 3, puzzle 25 gives 2 * 36 + 25 = 97.
        /// </summary>
        public SpecialPoints(int cN, int pN, string text) : this( (cN - 1)*36 + pN, text)
        {
            
        }
    }

    public static SpecialPoints[] specialPointMessages = new TextRepo.SpecialPoints[]
    {
        new SpecialPoints(3, 25, "1,000,000"),
        new SpecialPoints(4, 36, "Potato"),
        new SpecialPoints(5, 1, "404"),
        new SpecialPoints(5, 25, "cheezburger?"),
        new SpecialPoints(6, 1, "-1"),
        new SpecialPoints(6, 36, "0101100101")
    };
}
