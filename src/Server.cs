/*
 * Tests internet access once Game_Start fires by requesting a web page. The result goes through
 * HasConnection, whose setter branches. When offline, Saver loads the local account. When online,
 * Winners refreshes, the lock screen is destroyed and GGoogle connects. Loaded is cleared in Awake
 * and set in Start, and Saver waits for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Server : MonoBehaviour
{
    public GameObject LockScreen;

     public static bool Loaded=false;
     static Server Instance;
     /// <summary>
     /// Base address for server scripts, such as getTime.php used by Timer.
     /// </summary>
     public const string NAME= "http://game-server.example/hyper/";
     
     static bool hasConnection;

     public static bool HasConnection{

        get{return hasConnection;}

        // Every assignment runs a handler, even when the value is unchanged.
        set{
            hasConnection=value;
            if(value){
                On_Get_Internet();
            }else{
            On_No_Internet();

               }
      }
        
    }

    private static void On_No_Internet()
    {
       
        Saver.LoadLocal();
    }
    private static void On_Get_Internet()
    {
        Winners.Refresh();
         Destroy(GameObject.Find("Main Screen").transform.Find("LockScreen").gameObject);

        GGoogle.Connect();

    }



    // Start is called before the first frame update
    void Start()
    {
// Registered in Start; the request starts only after every component has reported Loaded.
Saver.Game_Start.AddListener(()=>{
    
  
    StartCoroutine(GetConnection());


});

      Instance=this;
      Loaded=true;
        
    }

       

    void Awake(){
              Loaded=false;
    }



    IEnumerator GetConnection(){


        UnityWebRequest www;
        www=UnityWebRequest.Get("http://google.com");

        

        yield return www.SendWebRequest();


      // A network error, an HTTP error, any error text or an empty body all count as no
      // connection.
      if(www.isNetworkError || www.isHttpError || www.error!=null || www.downloadHandler.text==string.Empty){

        HasConnection=false;
      }   else {        
            HasConnection=true;
                
        }
        www.Dispose();
        
        


    }

    

    // Update is called once per frame
    void Update()
    {
       
   
    
    }
}
