/*
 * Shows a tutorial prompt by making its CanvasGroup visible and clickable. Yes loads build scene
 * 1, and No hides the prompt again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialScreen : MonoBehaviour
{
    public void On_Click()
    {
        GetComponent<CanvasGroup>().alpha=1;
        GetComponent<CanvasGroup>().interactable=true;
        GetComponent<CanvasGroup>().blocksRaycasts=true;
    }
    
    public void Yes()
    {
        SceneManager.LoadScene(1);
    }

    public void No()
    {
        GetComponent<CanvasGroup>().alpha=0;
        GetComponent<CanvasGroup>().interactable=false;
        GetComponent<CanvasGroup>().blocksRaycasts=false;
    }
       
}
