namespace garvoVo.Logic.PXW.Controller
{
    /// <summary>
    /// The 33 regular pieces, one a row: id, button cost, time cost, button gain, then the shape
    /// drawn row by row ('X' is a cell, '/' starts the next row). The column gives X and the row
    /// gives Y; the first cell of the top row is the offset (0,0).
    /// </summary>
    internal static class PieceCatalogue
    {
        internal static readonly string[] Rows =
        {
            "1 2 1 0 XX",
            "2 2 2 0 XXX",
            "3 3 1 0 XX/X.",
            "4 3 3 1 XXXX",
            "5 6 5 2 XX/XX",
            "6 2 2 0 XXX/.X.",
            "7 4 6 2 XXX/X..",
            "8 7 6 3 .XX/XX.",
            "9 7 1 1 XXXXX",
            "10 10 3 2 XXXX/X...",
            "11 3 4 1 XXXX/.X..",
            "12 2 3 0 XXX./..XX",
            "13 5 4 1 XX/XX/X.",
            "14 5 5 2 XXX/.X./.X.",
            "15 1 2 0 X.X/XXX",
            "16 6 4 2 X../X../XXX",
            "17 8 6 3 X../XX./.XX",
            "18 1 2 0 XX./.X./.XX",
            "19 0 3 1 .XX/XX./.X.",
            "20 5 4 2 .X./XXX/.X.",
            "21 4 5 1 XXXXXX",
            "22 1 5 1 XXXX/X..X",
            "23 8 6 3 XXX/XXX",
            "24 7 5 2 .XX./XXXX",
            "25 3 5 1 X.../XXXX/...X",
            "26 9 6 3 XX../.XX./..XX",
            "27 5 3 1 .X../XXXX/.X..",
            "28 2 3 0 XXX/.X./XXX",
            "29 3 6 2 X.X/XXX/X.X",
            "30 1 4 1 XXXXX/X...X",
            "31 4 5 2 ..X../XXXXX/..X..",
            "32 10 5 3 XXXX/XXXX",
            "33 7 2 2 X..X/XXXX/X..X"
        };
    }
}
