/*
 * Keeps one SocialManager alive across scenes: the first instance to wake becomes the static
 * Access and is marked DontDestroyOnLoad, while later instances leave Access unchanged. Other code
 * reaches it through Access to log events and to log out.
 */
using UnityEngine;
using Facebook.Unity;

using EazyTools.SoundManager;
using System.Collections.Generic;

public class SocialManager : MonoBehaviour
{
  
    public delegate void infoChanged();
    public static event infoChanged AllInfoLoaded;

    List<string> readPermission =  new List<string>()
    {
        "public_profile",
        "user_friends",
        "user_games_activity"
    };

    List<string> publishPermission = new List<string>()
    {
        "publish_actions"
    };
   
    public static SocialManager Access;    
    
    public void Logout()
    {
       

    }
    public void AuthFB()
    {
        

    }
    public void LogEvent(string name, int value = -1, Dictionary<string,object> parameters = null)
    {
       
    }

    void Awake()
    {
        if (Access == null)
        {
            DontDestroyOnLoad(gameObject);
            Access = this;
            
        }

    }

    void PurchaseLog(UM_PurchaseResult r)
    {
        
    }


   

}
