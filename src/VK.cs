/*
 * Keeps the player's VK user id. Start restores it from PlayerPrefs and sets Loaded. On Game_Start
 * the component destroys itself if an id is known. Connect opens an EnterField form. Each click
 * rejects empty input, otherwise it queries the VK users.get method. A valid, active profile
 * stores the id, registers a GGoogle account if Account is not loaded, and destroys both the form
 * and this object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Serializable record of the users.get fields id, first_name, last_name and photo_200.
/// </summary>
[System.Serializable]
public class VKInfo{
public int id;
public string first_name;
public string last_name;
public string photo_200;

}

public class VK : MonoBehaviour
{
    
     public static bool Loaded=false;
     static VK Instance;

     static int id;

    public static int ID {
        get {
            return id;
                }
        set {
            id=value;
            // Zero is never written, so the reset in Start does not erase a saved id.
            if(value!=0){
                PlayerPrefs.SetInt("VK",value);
            }
                }
    }
    EnterField form;

    



    IEnumerator Enter_VK_ID()
    {
        string id=form.ID;

         if(id==string.Empty){
            form.SetTip("Введите номер либо имя аккаунта! Не оставляйте поле пустым. Эта игра создана для хайпа, если не хочется - подставляйте друзей :)");
        } else{
                form.SetTip("Проверяем...");
                yield return StartCoroutine(CheckID(id));

         }
    }

    IEnumerator CheckID(string id)
    {
            // The input, a number or account name, is URL-escaped into user_ids, and photo_200 is
            // requested as an extra field.
            string request="https://api.vk.com/method/users.get?user_ids="+UnityWebRequest.EscapeURL(id)+"&fields=photo_200&v=5.69";
            UnityWebRequest www=UnityWebRequest.Get(request);
            yield return www.SendWebRequest();

            

            JSONObject json=new JSONObject(www.downloadHandler.text);
            // An error field, no response or a deactivated profile all count as invalid.
            if(json["error"]!=null || json["response"]==null || json["response"][0].HasField("deactivated")){

                    form.SetTip("Не верный ID!!! Такого аккаунта не существует. Введите номер либо имя аккаунта! Id либо имя. Точка.");


            }else if(json["response"]!=null){

                string text=string.Empty;
               text+="Найден аккаунт!"+'\n';
               text+=json["response"][0]["first_name"].str+" "+json["response"][0]["last_name"].str+'\n';
               text+="Заносим в базу данных!\n";
               form.SetTip(text);

               // The numeric id from the reply replaces the typed text, so a name entry still
               // stores a number.
               ID=(int)json["response"][0]["id"].i;
               if(!Account.Loaded){
                        GGoogle.Register_Account();
               }
               Destroy(form.gameObject);
               Destroy(gameObject);

            }
        
    }

    public static void Connect(){
        Instance.Enter_ID();
    }

    void Awake(){
           Loaded=false;

    }

    // Start is called before the first frame update
    void Start()
    {

         Saver.Game_Start.AddListener(()=>{
    
                if(ID!=0){
                  
                    Destroy(gameObject);
                }

            });



      // Zero stands for no id until PlayerPrefs supplies a saved one.
      ID=0;

       Instance=this;


        if(PlayerPrefs.HasKey("VK")){
            ID=PlayerPrefs.GetInt("VK");
        }


        Loaded=true;
    }

    void Enter_ID(){

        
        form=EnterField.CreateNew("VK ID","Введите ID в ВК на случай, если Вы станете победителем. Он будет отображаться в списке победителей, ваша пиктограмма аватарки будет взята для иконки победителя."
        ,"id или имя аккаунта");
        // Each click starts a new check, so a rejected entry can be corrected and submitted again.
        form.OnClick.AddListener(()=>{
 
            StartCoroutine(Enter_VK_ID());
            
        });
    }

    
}
