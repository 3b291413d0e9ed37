  /*
   * Runs the startup sequence. Start shows the main screen's lock screen and waits for
   * Account.Loaded, then calls Game_Ini. Game_Ini applies the time since the last session to
   * Energy and resets the score after a long absence or a crossed six-hour mark. It then waits for
   * the Server, GGoogle and VK Loaded flags before raising Game_Start. Saving "Lastseen" on pause
   * and on quit is what makes the next start's elapsed time measurable.
   */
  using UnityEngine.Networking;
  using UnityEngine;
  using UnityEngine.SceneManagement;
  using UnityEngine.Advertisements;
  using System;
  using UnityEngine.Events;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine.UI;



public class Saver : MonoBehaviour
	{
	public	const int START_RUBY=10;

    

		public static Saver Instance;

		
		/// <summary>
		/// Other components subscribe in their own Start methods; it is invoked once all Loaded
		/// flags are true.
		/// </summary>
		public static UnityEvent Game_Start = new UnityEvent();


		
	void Start ()
			{
			Instance=this;
		
			
			GameObject.Find("Main Screen").transform.Find("LockScreen").gameObject.SetActive(true);
            StartCoroutine(Wait_Screen_Load());
	    }
	    


    IEnumerator Wait_Screen_Load(){

        while(!Account.Loaded){
            yield return null;
        }
        Game_Ini();
        StartCoroutine(Wait_Game_Load());
    }

    IEnumerator Wait_Game_Load(){

        while(!Server.Loaded || !GGoogle.Loaded || !VK.Loaded){
            yield return null;
        }
		Game_Start.Invoke();
    }

		void Game_Ini(){

		
		if(PlayerPrefs.HasKey("Score") && PlayerPrefs.HasKey("Lastseen")){
			DateTime now=DateTime.Now;
			// "Lastseen" holds DateTime.ToBinary text written by OnApplicationPause or
			// OnApplicationQuit.
			DateTime lastseen=DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString("Lastseen")));
			TimeSpan pass=now.Subtract(lastseen);
			Energy.SkipTime(pass);
			// Six or more hours always resets. Shorter gaps reset only if a mark of the current
			// day was crossed, for example last seen 11:40 and now 12:05.
			if(pass.TotalHours>=6){
				Score.Refresh();
			} else
			if(OverlapSeason(lastseen,now))
			{   Score.Refresh();}
		}
				
		}

        void Tutor(){

            SceneManager.LoadScene(1);
        }
	
		 /// <summary>
		 /// Checks whether today's 00:00, 06:00, 12:00 or 18:00 falls after old and at or before
		 /// now. Midnight is found by subtracting hours, minutes and seconds from now.
		 /// </summary>
		 bool OverlapSeason(DateTime old,DateTime now){

            DateTime midnight=now.Subtract(new TimeSpan(now.Hour,now.Minute,now.Second));
            if(old<midnight && now>=midnight){return true;}

            DateTime morning=midnight.AddHours(6);
            if(old<morning && now>=morning){return true;}

            DateTime noon=morning.AddHours(6);
            if(old<noon && now>=noon){return true;}
 
            DateTime evening=noon.AddHours(6);
            if(old<evening && now>=evening){return true;}

			return false;
		}



		


		/// <summary>
		/// Depends on Instance, which Start assigns.
		/// </summary>
		public static void LoadLocal(){

		Instance.Get_Local_Account();
        }
	

		void Get_Local_Account(){
		// On a first run, seeds START_RUBY rubies and a zero score before reading them back.
		if(!PlayerPrefs.HasKey("Ruby")){

				Create_Local_Account();
			}
	        
        Ruby.Amount=PlayerPrefs.GetInt("Ruby");
        Score.Amount=PlayerPrefs.GetInt("Score");
		}

		
		void Create_Local_Account(){
		 PlayerPrefs.SetInt("Ruby",START_RUBY);
		 PlayerPrefs.SetInt("Score",0);
		}

		
		void OnApplicationPause (bool pause) 
		    { 
		    // Only the pause half is recorded, not resuming.
		    if(pause){
		    	PlayerPrefs.SetString("Lastseen",DateTime.Now.ToBinary().ToString());
		    }
		    
		}

		void OnApplicationQuit(){
			PlayerPrefs.SetString("Lastseen",DateTime.Now.ToBinary().ToString());
		}

			
}
