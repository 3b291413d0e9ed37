/*
 * Walks through the child objects "Stage1" to "Stage12", one step per accepted click. Skipping is
 * allowed 1.6 seconds after each stage appears. After stage 12 a loader is shown and scene 0 loads
 * asynchronously. CanSkip changes reach ClickTip through OnSkip, except in stage 5, where the root
 * Button is disabled and TutorialPlay drives progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{

    AsyncOperation Scene;
    public ClickTip ClickTip;

    int stage;

    bool canSkip;


    public bool CanSkip{

get{return canSkip;}
set{
    
// In stage 5 no event is raised, so the click tip stays hidden even though skipping becomes
// allowed.
if(stage!=5){

OnSkip(value);
}
    canSkip=value;
    
}
    }

    public delegate void onSkip(bool canSkip);
    public event onSkip OnSkip;

    // Start is called before the first frame update
    void Start()
    {
        // Must come before NextStage: NextStage sets CanSkip, which invokes OnSkip, and a null
        // event would throw.
        OnSkip+=ClickTip.On_Skip_Change;
        NextStage();
    }

    IEnumerator LoadMain()
    {
        Scene=SceneManager.LoadSceneAsync(0);
        while(!Scene.isDone){
            yield return null;
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void On_Click(){
    
        if(CanSkip){
            NextStage();
        }

    }


    void NextStage(){
        
        // Leaving CanSkip false and scheduling no AllowSkip makes later clicks do nothing while
        // the scene loads.
        if(stage>=12){
             CanSkip=false;
                transform.Find("Stage"+stage).gameObject.SetActive(false);
                transform.Find("Loader").gameObject.SetActive(true);
                StartCoroutine(LoadMain());
        }else{    
                CanSkip=false;
                // No "Stage0" object exists to hide on the first call.
                if(stage!=0){
                    transform.Find("Stage"+stage).gameObject.SetActive(false);
                }                
                stage++;
                
                if(stage==5){
                    GetComponent<Button>().interactable=false;
                }
                if(stage==6){
                    GetComponent<Button>().interactable=true;
                }
                transform.Find("Stage"+stage).gameObject.SetActive(true);  
                Invoke("AllowSkip",1.6f);
            }    
     
          
    }

    void AllowSkip()
    {
       CanSkip=true; 
    }
}
