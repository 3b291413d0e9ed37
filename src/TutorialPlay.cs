/*
 * Handles the tutorial's card stage by activating every child of the sibling "Card (i)" when card
 * i is clicked.
 */
using UnityEngine;

public class TutorialPlay : MonoBehaviour
{

   public void Card_Click(int i){
        foreach (Transform t in transform.parent.Find("Card ("+i+")"))
        {    
           
           t.gameObject.SetActive(true);
        }
        if(i==5){
            // After card 5, FinalScore shows one second later, and one more second later the
            // tutorial advances.
            Invoke("Finish",1);
        }
   }

    void Finish()
    {
        transform.parent.Find("FinalScore").gameObject.SetActive(true);
        Invoke("NextStage",1);
    }

    void NextStage()
    {
        // On_Click advances only once Tutorial's CanSkip is true.
        FindObjectOfType<Tutorial>().On_Click();
    }

    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
