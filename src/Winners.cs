/*
 * Fetches the winners' ids from the game server, looks them up with a second request for names and
 * photo links, and fills the child slots in order, hiding the rest. Refresh needs Start to have
 * run first, since Instance is only set there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Shows the server's winners, best first, one in each child slot: the VK name in "Name" and the avatar in "Icon".
/// </summary>
public class Winners : MonoBehaviour
{
    static Winners Instance;

    void Start()
    {
        Instance = this;
    }

    public static void Refresh()
    {
        Instance.StartCoroutine(Instance.Get_Winners());
    }

    IEnumerator Get_Winners()
    {
        // The server answers the winners' VK ids, comma-separated.
        UnityWebRequest www = UnityWebRequest.Get(Server.NAME + "getWinners.php");
        yield return www.SendWebRequest();
        string ids = www.downloadHandler.text;

        int slot = 0;
        // An empty answer skips the lookup, and the loop below hides every slot.
        if (ids != string.Empty)
        {
            www = UnityWebRequest.Get("https://api.vk.com/method/users.get?user_ids=" + UnityWebRequest.EscapeURL(ids) + "&fields=photo_200&v=5.69");
            yield return www.SendWebRequest();

            JSONObject json = new JSONObject(www.downloadHandler.text);
            if (json["response"] != null)
            {
                // Stops at whichever runs out first: five answers with three slots fill all three;
                // two answers fill Winner 1 and 2 and hide Winner 3.
                for (; slot < json["response"].Count && slot < transform.childCount; slot++)
                {
                    VKInfo info = JsonUtility.FromJson<VKInfo>(json["response"][slot].ToString());
                    Transform place = transform.GetChild(slot);
                    place.gameObject.SetActive(true);
                    place.Find("Name").GetComponent<Text>().text = info.first_name + " " + info.last_name;
                    // Icons load one at a time; the next slot waits for this download.
                    yield return StartCoroutine(Load_Icon(place.Find("Icon").GetComponent<Image>(), info.photo_200));
                }
            }
        }
        // Slots left over are hidden.
        for (; slot < transform.childCount; slot++)
        {
            transform.GetChild(slot).gameObject.SetActive(false);
        }
    }

    IEnumerator Load_Icon(Image icon, string url)
    {
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
        yield return www.SendWebRequest();
        // On a failed download the icon keeps its earlier sprite.
        if (!www.isNetworkError && !www.isHttpError)
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(www);
            icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
