/*
 * End-of-game panel that hides itself on Awake and is shown with a winner message by ChessManager.
 * Its restart button clears the static instances before reloading the current scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
public class EndScreenUI : MonoBehaviour
{
    [SerializeField] private TMP_Text winnerText;
    
    public static EndScreenUI Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(string winnerMessage)
    {
        winnerText.text = winnerMessage;
        gameObject.SetActive(true);
    }
    public void OnRestartButton()
    {
        ChessManager.ResetInstance();
        PromotionUI.ResetInstance();
        Instance = null;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
