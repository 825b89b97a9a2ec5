/*
 * Starts an external move engine from StreamingAssets on each call and sends it the exported board
 * plus a side letter on standard input. It turns the first line the engine prints into a
 * from-square and a to-square. It also sets a promotion flag, which ChessManager reads right after
 * the call.
 */
using UnityEngine;
using System.Diagnostics;
using System.IO;
using Debug = UnityEngine.Debug;
public class Bot : MonoBehaviour
{
    /// <summary>
    /// Reset at the start of each call, then set true when the fifth field of the reply is anything
    /// other than "Nothing)".
    /// </summary>
    public bool promotion = false;
    public (Vector2Int, Vector2Int) GetMoveFromHaskellBot()
    {
        promotion = false;
        string exePath = Path.Combine(Application.streamingAssetsPath, "chessbot.exe");

        Process proc = new Process();
        proc.StartInfo.FileName = exePath;
        proc.StartInfo.UseShellExecute = false;
        proc.StartInfo.RedirectStandardInput = true;
        proc.StartInfo.RedirectStandardOutput = true;
        proc.StartInfo.CreateNoWindow = true;
        proc.Start();
        string board = ChessManager.Instance.ExportBoard();
        if (ChessManager.Instance.aiSide == Figure.Color.White)
            board = board + "W";
        else
            board = board + "B";

        Debug.Log(board);
        proc.StandardInput.WriteLine(board);
        // Closing input lets the engine reach end of input before the call blocks waiting for its
        // reply.
        proc.StandardInput.Close();

        string result = proc.StandardOutput.ReadLine();
        Debug.Log(result);



        string[] groups = result.Split(' ');


        int fromIndex = int.Parse(groups[2]);
        int toIndex = int.Parse(groups[3]);
        Debug.Log(groups[4]);
        if (groups[4] == "Nothing)")
            promotion = false;
        else
            promotion = true;


        // Reverses ExportBoard's ordering: index 12 gives row 7 - 12 / 8 = 6 and column 12 % 8 =
        // 4.
        Vector2Int from = new Vector2Int(7 - fromIndex / 8, fromIndex % 8);
        Vector2Int to = new Vector2Int(7 - toIndex / 8, toIndex % 8);

        proc.WaitForExit();
        Debug.Log(from);
        Debug.Log(to);
        return (from, to);
    }

}
