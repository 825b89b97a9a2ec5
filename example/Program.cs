// The engine's part of starting the game: the scene built in code as the Unity scene would hold it, the frames,
// the player's clicks and buttons as typed commands, and the board as text in place of the renderer.
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

Game.Start();
Console.Write(Game.Screen());
string line;
// Reading stops at end of input, where ReadLine returns null, or on quit with surrounding spaces
// trimmed.
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    Console.Write(Game.Command(line));

public static class Game
{
    const string Help = "commands: white, black, click ROW COL, queen, rook, bishop, knight, restart, quit\n";
    /// <summary>
    /// Column order of both back ranks, so each king stands on column 3 and each queen on column 4,
    /// facing each other.
    /// </summary>
    static readonly Figures[] backRank = { Figures.Rook, Figures.Knight, Figures.Bishop, Figures.King, Figures.Queen, Figures.Bishop, Figures.Knight, Figures.Rook };
    static SideSelector sideSelector;

    public static void Start()
    {
        // LoadScene calls build, so it has to be set first; calling Start again drops the old
        // scene's objects and coroutines and builds a fresh one.
        SceneManager.build = BuildScene;
        SceneManager.LoadScene(0);
    }

    static void BuildScene()
    {
        for (int column = 0; column < 8; column++)
        {
            MakeFigure(backRank[column], Figure.Color.White, 0, column);
            MakeFigure(Figures.Pawn, Figure.Color.White, 1, column);
            MakeFigure(Figures.Pawn, Figure.Color.Black, 6, column);
            MakeFigure(backRank[column], Figure.Color.Black, 7, column);
        }
        // One collider 16 wide at the origin covers all 64 two-unit squares, from -8 to 8; its top
        // lies below the figures' tops, so rays list figures first.
        new GameObject("Board").AddComponent<Collider>().size = new Vector3(16, 0.2f, 16);

        // Made as a prefab, outside the scene, so it is neither drawn nor hit by rays; only copies
        // from Instantiate enter the scene.
        GameObject moveIndicator = new GameObject("MoveIndicator", true);
        moveIndicator.AddComponent<Indicator>();
        moveIndicator.AddComponent<Collider>();
        GameObject manager = new GameObject("ChessManager");
        ChessManager chessManager = manager.AddComponent<ChessManager>();
        chessManager.moveIndicatorPrefab = moveIndicator;
        chessManager.bot = manager.AddComponent<Bot>();
        new GameObject("ClickManager").AddComponent<ClickManager>();

        PromotionUI promotionUI = new GameObject("PromotionUI").AddComponent<PromotionUI>();
        foreach (Figure.Color color in new[] { Figure.Color.White, Figure.Color.Black })
        {
            foreach (Figures type in new[] { Figures.Queen, Figures.Rook, Figures.Bishop, Figures.Knight })
                SetField(promotionUI, color.ToString().ToLower() + type, MakeFigure(type, color, 0, 0, true));
        }
        EndScreenUI endScreen = new GameObject("EndScreen").AddComponent<EndScreenUI>();
        SetField(endScreen, "winnerText", endScreen.gameObject.AddComponent<TMP_Text>());
        sideSelector = new GameObject("SidePanel").AddComponent<SideSelector>();
        SetField(sideSelector, "panel", sideSelector.gameObject);
        SetField(sideSelector, "chessManager", chessManager);
    }

    /// <summary>
    /// Puts the square's centre at x = row*2-7, z = column*2-7: row 0 column 0 is (-7, -7), row 7
    /// column 7 is (7, 7), each square 2 units wide.
    /// </summary>
    public static Figure MakeFigure(Figures type, Figure.Color color, int row, int column, bool prefab = false)
    {
        GameObject figureObject = new GameObject(color + " " + type, prefab);
        figureObject.transform.position = new Vector3(row * 2 - 7, 0.5f, column * 2 - 7);
        figureObject.AddComponent<Collider>();
        // The component class is looked up by the kind's name in Figure's assembly, with Quenn for
        // a queen.
        Figure figure = (Figure)figureObject.AddComponent(typeof(Figure).Assembly.GetType(type == Figures.Queen ? nameof(Quenn) : type.ToString()));
        // Type and colour are set before any Awake: in BuildScene, LoadScene wakes the scene only
        // after build returns.
        figure.FigureType = type;
        figure.FigureColor = color;
        return figure;
    }

    // As Unity's loader sets the [SerializeField] fields.
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // One command: its input, one frame with it, then frames until no coroutine waits; then the screen.
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Built afresh on each command so the entries hold the panels of the current scene, also
        // after a restart made new ones.
        var buttons = new Dictionary<string, (MonoBehaviour panel, Action press)>
        {
            ["white"] = (sideSelector, sideSelector.OnPlayWhite),
            ["black"] = (sideSelector, sideSelector.OnPlayBlack),
            ["queen"] = (PromotionUI.Instance, PromotionUI.Instance.ChooseQueen),
            ["rook"] = (PromotionUI.Instance, PromotionUI.Instance.ChooseRook),
            ["bishop"] = (PromotionUI.Instance, PromotionUI.Instance.ChooseBishop),
            ["knight"] = (PromotionUI.Instance, PromotionUI.Instance.ChooseKnight),
            ["restart"] = (EndScreenUI.Instance, EndScreenUI.Instance.OnRestartButton),
        };
        // Aims the mouse at the square's centre, which the overhead camera maps to world (x, z);
        // there is no range check, so numbers outside 0..7 point off the board.
        if (words.Length == 3 && words[0] == "click" && int.TryParse(words[1], out int row) && int.TryParse(words[2], out int column))
        {
            Input.mousePosition = new Vector3(row * 2 - 7, column * 2 - 7, 0);
            // Frame clears the flag after the Update calls, so the click is seen in one frame
            // only.
            Input.click = true;
        }
        else if (words.Length == 1 && buttons.TryGetValue(words[0], out var button))
        {
            // A button on a hidden panel does nothing, though frames still run and the screen
            // comes back.
            if (button.panel.gameObject.activeSelf)
                button.press();
        }
        else
            return Help;
        Engine.Frame();
        // Capped at 1000 frames, 100 seconds of engine time at Step 0.1, so a coroutine that never
        // ends cannot hang the loop.
        for (int frame = 0; Engine.Waiting && frame < 1000; frame++)
            Engine.Frame();
        return Screen();
    }

    // The board as the scene's objects stand, row 7 at the top: a figure as ExportBoard's letter, '*' after a square
    // where a move indicator stands; then each panel that shows.
    public static string Screen()
    {
        char[] squares = new string('.', 64).ToCharArray();
        bool[] marks = new bool[64];
        // Only active objects in the scene count, so prefabs and objects removed at the end of an
        // earlier frame do not show.
        foreach (Figure figure in Object.FindObjectsOfType<Figure>())
        {
            // The enum name's first letter, except a knight, whose 'K' would clash with the king;
            // white in capitals, black in lower case.
            char letter = figure.FigureType == Figures.Knight ? 'n' : figure.FigureType.ToString()[0];
            squares[Square(figure)] = figure.FigureColor == Figure.Color.White ? char.ToUpper(letter) : char.ToLower(letter);
        }
        foreach (Indicator indicator in Object.FindObjectsOfType<Indicator>())
            marks[Square(indicator)] = true;
        StringBuilder screen = new StringBuilder("\n  0 1 2 3 4 5 6 7\n");
        for (int row = 7; row >= 0; row--)
        {
            screen.Append(row).Append(' ');
            for (int column = 0; column < 8; column++)
                screen.Append(squares[row * 8 + column]).Append(marks[row * 8 + column] ? '*' : ' ');
            screen.Append('\n');
        }
        if (sideSelector.gameObject.activeSelf)
            screen.Append("Play as: white | black\n");
        if (PromotionUI.Instance.gameObject.activeSelf)
            screen.Append("Promote to: queen | rook | bishop | knight\n");
        if (EndScreenUI.Instance.gameObject.activeSelf)
            screen.Append(EndScreenUI.Instance.GetComponent<TMP_Text>().text).Append(" | restart\n");
        return screen.ToString();
    }

    /// <summary>
    /// Inverse of MakeFigure's placement, rounded: x -5, z 1 gives row 1, column 4, square 1*8+4 =
    /// 12.
    /// </summary>
    static int Square(Component component)
    {
        Vector3 position = component.transform.position;
        return Mathf.RoundToInt((position.x + 7f) / 2f) * 8 + Mathf.RoundToInt((position.z + 7f) / 2f);
    }
}
