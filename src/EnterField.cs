/*
 * Drives a prompt window built from the "Prefabs/Enter Window" resource. CreateNew instantiates it
 * under the main canvas and fills its header, info and placeholder texts. Pressing its OK button
 * copies the typed text into ID and raises OnClick. Listeners should read ID from within OnClick,
 * since ID only changes on each click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class EnterField : MonoBehaviour
{
    public UnityEvent OnClick = new UnityEvent();

    public string ID
    {
        get { return id; }
    }
    string id { get; set; }

    string head;
    string info;
    string place;

    string Head
    {
        get { return head; }
        // Each setter writes the value into a child Text found by a fixed path, so renaming the
        // prefab's children breaks these lookups.
        set { transform.Find("Background").Find("Header").Find("Head").GetComponent<Text>().text = value;  head = value; }
    }
    string Info
    {
        get { return info; }
        set { transform.Find("Background").Find("Informer").Find("Info").GetComponent<Text>().text = value; info = value; }
    }
    string Place
    {
        get { return place; }
        set { transform.Find("Background").Find("Informer").Find("Field").Find("Placeholder").GetComponent<Text>().text = value; place = value; }
    }

    public static EnterField CreateNew(string head, string info, string placeholder)
    {
        Transform main = GameObject.Find("Main Canvas").transform;
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Enter Window");
        var instance = GameObject.Instantiate(prefab, main, false);
        EnterField field = instance.GetComponent<EnterField>();
        field.Head = head;
        field.Info = info;
        field.Place = placeholder;
        return field;
    }

    public void SetTip(string tip)
    {
        Info = tip;
    }

    void On_Click()
    {
        id = transform.Find("Background").Find("Informer").Find("Field").Find("Text").GetComponent<Text>().text;
        OnClick.Invoke();
    }

    void Start()
    {
        // The OK listener is wired in Start, so clicks reach On_Click only once Start has run on
        // the new window.
        transform.Find("Background").Find("Informer").Find("OK").GetComponent<Button>().onClick.AddListener(On_Click);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
