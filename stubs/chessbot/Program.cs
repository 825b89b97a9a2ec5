// Stand-in for chessbot.exe, the bot program that the game runs and that is not at hand here.
// It reads ExportBoard's 64 characters (row 7 first) and the side it plays (W or B), finds that side's moves by
// this game's own rules, and prints the one that captures the most valuable piece (the king above all; a pawn
// reaching the last rank counts as winning a queen), the first found on a tie, in the form that Bot.cs parses.
string board = Console.ReadLine();
bool white = board[64] == 'W';
int[] values = { 0, 1, 3, 3, 5, 9, 100 };
int best = -1, bestFrom = 0, bestTo = 0;
bool bestPromotion = false;

for (int from = 0; from < 64; from++)
{
    int row = from / 8, column = from % 8;
    if (!Own(row, column))
        continue;
    switch (char.ToUpper(board[from]))
    {
        case 'P':
            int forward = white ? -1 : 1;
            if (At(row + forward, column) == '.')
            {
                Consider(from, row + forward, column);
                if (row == (white ? 6 : 1) && At(row + 2 * forward, column) == '.')
                    Consider(from, row + 2 * forward, column);
            }
            foreach (int side in new[] { 1, -1 })
            {
                if (!Own(row + forward, column + side) && At(row + forward, column + side) is not '.' and not ' ')
                    Consider(from, row + forward, column + side);
            }
            break;
        case 'N': Lines(from, new[] { 1, 2, 1, -2, -1, 2, -1, -2, 2, 1, 2, -1, -2, 1, -2, -1 }, false); break;
        case 'B': Lines(from, new[] { 1, 1, -1, 1, 1, -1, -1, -1 }, true); break;
        case 'R': Lines(from, new[] { 1, 0, -1, 0, 0, 1, 0, -1 }, true); break;
        case 'Q': Lines(from, new[] { 1, 0, -1, 0, 0, 1, 0, -1, 1, 1, -1, 1, 1, -1, -1, -1 }, true); break;
        case 'K': Lines(from, new[] { 1, 0, -1, 0, 0, 1, 0, -1, 1, 1, -1, 1, 1, -1, -1, -1 }, false); break;
    }
}
Console.WriteLine(best < 0 ? "Nothing" : $"Just (Move {bestFrom} {bestTo} {(bestPromotion ? "(Just Queen)" : "Nothing")})");

// Along each direction (row, column pairs): every empty square, and an enemy's square, which ends the line.
void Lines(int from, int[] directions, bool sliding)
{
    for (int i = 0; i < directions.Length; i += 2)
    {
        int row = from / 8 + directions[i], column = from % 8 + directions[i + 1];
        for (; At(row, column) != ' ' && !Own(row, column); row += directions[i], column += directions[i + 1])
        {
            Consider(from, row, column);
            if (!sliding || At(row, column) != '.')
                break;
        }
    }
}

void Consider(int from, int row, int column)
{
    bool promotion = char.ToUpper(board[from]) == 'P' && row == (white ? 0 : 7);
    int value = values[".PNBRQK".IndexOf(char.ToUpper(At(row, column)))] + (promotion ? values[5] : 0);
    if (value > best)
        (best, bestFrom, bestTo, bestPromotion) = (value, from, row * 8 + column, promotion);
}

char At(int row, int column) => row >= 0 && row < 8 && column >= 0 && column < 8 ? board[row * 8 + column] : ' ';

bool Own(int row, int column) => At(row, column) is not '.' and not ' ' && char.IsUpper(At(row, column)) == white;
