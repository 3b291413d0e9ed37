/*
 * Counts down to the next six-hour mark of the day: 06:00, 12:00, 18:00 or midnight. The current
 * time comes from the server's getTime.php. The countdown is shown as H:MM:SS and is decreased by
 * UpdateTimer every second. When it reaches zero, the time is fetched again and Winners refreshes.
 * Resuming from pause also fetches the time again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
     
    TimeSpan remains;

    TimeSpan Remains{

    	get{return remains;}
    	// Hours are not padded, for example 4:07:09.
    	set{Time.text=value.Hours+":"+value.Minutes.ToString("D2")+":"+value.Seconds.ToString("D2");
    	remains=value;
    	}

    }

    public Text Time;

    void Start()
    {
        SetNow();
    }


    void OnApplicationPause (bool pause)  {
        if(!pause){
            SetNow(); 
        }
    } 
       

    void SetNow (){
        StartCoroutine(GetTime());   
    }




    void SetTime(DateTime now){
        DateTime d=now.Date; 
        // Example: now 13:20 gives the first point not in the past as 18:00, so 4:40:00 remains. A
        // point equal to now gives zero, and the first tick then fetches again.
        DateTime[] points={d.AddHours(6),d.AddHours(12),d.AddHours(18),d.AddHours(24)};

        // The midnight point, d plus 24 hours, always lies after now, so the loop always replaces
        // this value.
        DateTime end=d; 
        for (int i = 0; i < points.Length; i++)
        {
            if(points[i].Subtract(now).TotalMinutes >= 0){
                end=points[i];
                break;

            }
        }

        Remains=end-now;
            // Cancelling first keeps repeated SetTime calls, on resume or expiry, from stacking
            // several ticks per second.
            CancelInvoke();
            InvokeRepeating("UpdateTimer",1,1);
    }
    
    void UpdateTimer()
    {
        Remains=Remains.Add(new TimeSpan(0,0,-1));
        if(Remains.TotalSeconds<=0){         
            // Ticks stop until the fetched time restarts them in SetTime.
            CancelInvoke();
            SetNow();
            Winners.Refresh();
        }
    }

    IEnumerator GetTime(){

        UnityWebRequest www;
        www=UnityWebRequest.Get(Server.NAME+"getTime.php");

        

        yield return www.SendWebRequest();
        string time=www.downloadHandler.text;
        if(time==string.Empty || www.isNetworkError || www.isHttpError){
            // With no server reply, or an error page, UTC plus three hours is used.
            SetTime(DateTime.UtcNow.AddHours(3));
        }
       else{
            // The server's text is parsed with en-US date conventions.
            CultureInfo culture = new CultureInfo("en-US", true);
            DateTime day=Convert.ToDateTime(time,culture);
            SetTime(day);

           } 
        www.Dispose();


    }



}
