/*
 * Maps one-based puzzle numbers to the resource names that are loaded for each puzzle, and marks
 * the number ranges of the core and secret puzzles. The order of the names array, not the chapter
 * prefixes inside each name, sets the play order. PuzzleGameObjectName builds on PuzzleName to
 * give the name the loaded copy has in the scene.
 */
using UnityEngine;

// Class which has a list of all puzzles in the game, and the counts of puzzles in each chapter
public static class Puzzles {
    //puzzle numbers, counted from one
    public enum PuzzleNavOne {
        /// <summary>
        /// The leading zeros are only for alignment: C# has no octal literals, so this is simply 1.
        /// </summary>
        FIRST_PUZZLE = 001,
        /// <summary>
        /// Core puzzles run from 1 through 216 inclusive.
        /// </summary>
        LAST_CORE_PUZZLE = 216,
        /// <summary>
        /// Secret puzzles begin one past the last core puzzle, so the two ranges neither overlap
        /// nor leave a gap.
        /// </summary>
        SECRET_PUZZLE_START = 217,
        /// <summary>
        /// Derived from the core end, so it works out to 216 + 16 = 232.
        /// </summary>
        LAST_SECRET_PUZZLE = LAST_CORE_PUZZLE + 16
    }

    // NOTE: This list must be updated when puzzles are added to resources, it is necessary because of the way Unity load works.
    public static string[] puzzles = new string[] {"C1_001 - 1","C1_002 - 2","C1_005 - 3","C1_003 - 3G","C1_004 - 4","C1_006 - 3","C1_007 - 3","C1_008 - 4","C1_009 - 4G","C1_011 - 4","C1_012 - 5","C1_010 - 10","C1_019 - 1","C1_020 - 2","C1_021 - 3","C1_025 - 3","C1_026 - 5","C1_027 - 6G","C2_005 - 2","C2_010 - 2","C2_004 - 3","C2_003 - 3","C2_002 - 3","C2_013 - 4G","C1_017 - 6","C2_014 - 4","C1_016 - 6","C2_033 - 9G","C2_019 - 3","C2_016 - 7","C1_014 - 6","C2_017 - 5","C1_013 - 6G","C2_006 - 5","C1_022 - 7","C2_001 - 3","C2_025 - 3","C2_026 - 3","C2_027 - 5","C2_031 - 5","C2_028 - 6","C2_030 - 6G","C3_001 - 1","C3_002 - 3","C3_003 - 3","C3_004 - 3","C3_007 - 3","C3_022 - 6G","C3_032 - 4","C3_015 - 3","C2_036 - 7","C3_009 - 6","C1_015 - 7","C2_035 - 9G","C1_035 - 7","C1_032 - 9","C1_024 - 7G","C1_023 - 6","C1_036 - 11","C2_018 - 11","C2_021 - 7","C1_034 - 7G","C2_029 - 8","C2_022 - 4","C1_018 - 10","C3_011 - 9","C3_019 - 4","C3_036 - 6","C3_020 - 2","C2_011 - 5","C2_020 - 9G","C2_007 - 4","C4_001 - 2","C4_002 - 1","C4_003 - 3","C4_008 - 3","C4_009 - 4","C4_033 - 9G","C4_015 - 6","C4_014 - 5G","C4_035 - 8","C4_025 - 10","C4_018 - 3","C4_019 - 8","C5_001 - 7","C5_002 - 2","C5_003 - 7","C4_004 - 3","C4_034 - 11","C5_017 - 7G","C4_029 - 11","C5_006 - 10","C4_031 - 5","C5_012 - 8","C4_016 - 10","C5_004 - 4G","C5_025 - 3","C4_011 - 6","C4_032 - 7","C3_012 - 8","C1_033 - 9","C5_024 - 14G","C5_010 - 4","C5_008 - 5G","C2_023 - 5","C2_024 - 12","C5_033 - 5","C4_012 - 5","C3_018 - 10","C4_030 - 8","C3_006 - 4","C3_008 - 7","C3_025 - 9","C5_028 - 10G","C2_012 - 4","C4_006 - 5","C3_005 - 4","C3_026 - 9","C4_005 - 4","C3_024 - 8G","C3_016 - 8","C2_009 - 4","C2_034 - 10G","C3_023 - 10","C2_008 - 6","C2_015 - 4","C4_007 - 3","C5_029 - 11","C5_036 - 7G","C4_036 - 8","C3_017 - 6","C4_028 - 6","C1_029 - 3","C5_007 - 2","C1_028 - 4","C5_026 - 8","C1_031 - 12","C4_021 - 8G","C4_013 - 4","C5_031 - 7","C4_017 - 11","C5_023 - 4","C3_010 - 4G","C4_010 - 6","C3_013 - 13","C3_027 - 7G","C3_030 - 12","C3_034 - 10","C1_030 - 5","C3_014 - 4","C5_016 - 11","C4_020 - 5G","C5_014 - 4","C5_022 - 10","C4_026 - 6","C3_028 - 7","C5_019 - 7","C5_011 - 4","C2_032 - 8","C3_035 - 16","C3_033 - 10G","C5_027 - 11","C4_023 - 9","C4_024 - 4G","C5_005 - 4","C3_021 - 7","C4_027 - 8","C5_021 - 4","C5_034 - 8","C4_022 - 9G","C5_030 - 8","C3_029 - 11","C5_018 - 5","C5_035 - 11","C5_020 - 12","C5_009 - 7","C5_013 - 8","C5_015 - 9","C5_032 - 13G","C3_031 - 10","C6_035 - 8G","C6_028 - 8","C6_022 - 2","C6_002 - 4","C6_004 - 7","C6_001 - 7","C6_025 - 9","C6_012 - 8","C6_010 - 6G","C6_024 - 8","C6_029 - 11","C6_018 - 6","C6_026 - 6","C6_027 - 10","C6_008 - 11","C6_017 - 6","C6_009 - 5","C6_030 - 7G","C6_021 - 5G","C6_006 - 8","C6_007 - 8","C6_019 - 3","C6_031 - 6","C6_016 - 8","C6_032 - 6","C6_023 - 3","C6_033 - 7","C6_013 - 6G","C6_020 - 9","C6_014 - 8","C6_003 - 7","C6_015 - 7","C6_034 - 7","C6_005 - 8G","C6_011 - 9","C6_036 - 11","CS_002 - 16","CS_001 - 18","CS_004 - 7","CS_003 - 6","CS_005 - 8","CS_006 - 10","CS_007 - 6","CS_008 - 11","CS_013 - 10","CS_011 - 7","CS_016 - 9","CS_010 - 8","CS_012 - 6","CS_009 - 8","CS_014 - 8","CS_015 - 6" };


    /// <summary>
    /// Shifts to a zero-based index, e.g. puzzle 1 reads puzzles[0] and puzzle 3 reads puzzles[2].
    /// There is no range check, so 0 or a number past the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string PuzzleName(int puzzleNumberOne) {
        return(puzzles[puzzleNumberOne - 1]);
    }

    // Name of puzzle when loaded into the scene
    public static string PuzzleGameObjectName() {
        // Unity's Instantiate names each copy after its source with "(Clone)" appended, e.g.
        // puzzle 3 gives "C1_005 - 3(Clone)".
        return(Puzzles.PuzzleName(GameManager.control.currentPuzzle)+"(Clone)");
    }
}
