/*
 * Keeps the score statically; setting Amount writes "HP: n" to the "Hype" text, saves it locally
 * and, when GGoogle is connected, to Account.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
		
    static int amount; 




static public int Amount{

        get {
			return amount;
                }
        set {
        	GameObject.Find("Hype").GetComponent<Text>().text="HP: "+value.ToString();
            PlayerPrefs.SetInt("Score",value);
            if(GGoogle.HasConnection){
            	Account.SaveScore(value);
            }
         amount=value;
                }
    }


		

	/// <summary>
	/// Resets energy first, then zeroes the score through the same saving setter.
	/// </summary>
	static public void Refresh(){
	Energy.Instance.Refresh();
	Amount=0;
}

static public void Blink(){
	GameObject.Find("Hype").GetComponent<Animator>().Play("Blink");
}






}
