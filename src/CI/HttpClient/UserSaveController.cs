/*
 * Keeps the player's progress in sync with a remote save server, with one record per signed-in
 * Google or Facebook account. GetUserData builds the account's record name and Get looks it up. If
 * no record exists, CreateUserData posts one from local progress; if the server's level is ahead,
 * the reply is kept in jsonRecover and a recover panel is shown so RecoverSet can copy it into
 * GameDataManager. Post and Get set IsGoogleLogin and IsFaceBookLogin, and UpdateUserData uploads
 * only once one of them is set. Every request runs asynchronously, and its result is handled in a
 * callback.
 */
using CI.HttpClient;
using LitJson;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UserSaveController : Singleton<UserSaveController>
{
    #region Gloab Variable
    /// <summary>
    /// Sent as the key query parameter on every request to G.save_server_url.
    /// </summary>
    private const string APIKey = "YOUR_API_KEY";

    /// <summary>
    /// GoogleLogin sets this from the connected player id before calling GetUserData(true); it
    /// becomes part of the Google record name.
    /// </summary>
    [HideInInspector]
    public string UserIDGoogle = string.Empty;

    /// <summary>
    /// Set from the Facebook access token's user id before GetUserData(false) runs; it becomes part
    /// of the Facebook record name.
    /// </summary>
    [HideInInspector]
    public string UserIDFaceBook = string.Empty;

    [HideInInspector]
    public string LevelString = string.Empty;

    private string UserNameGoogle = string.Empty;

    private string UserNameFaceBook = string.Empty;

    /// <summary>
    /// Becomes true when Get finds a Google record or Post gets a 200 reply; until then
    /// UpdateUserData sends nothing for Google.
    /// </summary>
    private bool IsGoogleLogin = false;

    private bool IsFaceBookLogin = false;

    /// <summary>
    /// Level read from the server record in Get; uploads send the larger of this and the local
    /// level, so a lower local level never replaces a higher saved current_level.
    /// </summary>
    private int DownLoadLevel = 0;

    /// <summary>
    /// Server reply kept by Get when the saved level is ahead of the local one; RecoverSet reads it
    /// and needs it set first.
    /// </summary>
    private JsonData jsonRecover;

    #endregion

    #region private_function
    public void Delete()
    {
        var client = new HttpClient();
        // Sends a DELETE for one fixed record id and ignores the reply.
        client.Delete(new Uri(G.save_server_url + "593d6c8aa7a5eb3256a0502b" + "/?key=" + APIKey), HttpCompletionOption.AllResponseContent, r =>
        {
        });
    }

    /// <summary>
    /// Builds a full record for the chosen account from local progress and posts it; Get calls this
    /// when no record with that name exists yet.
    /// </summary>
    public void CreateUserData(bool IsGoogle)
    {
        UserProfile user = new UserProfile();

        if (IsGoogle)
        {
            Debug.Log("Creat With Google");
            if(UserNameGoogle.Equals(String.Empty))
            {
                UserNameGoogle = "G" + UserIDGoogle + "@" + Application.identifier + ".user";
            }
            user.name = UserNameGoogle;
        }
        else
        {
            Debug.Log("Creat With FaceBook");
            if (UserNameFaceBook.Equals(String.Empty))
            {
                UserNameFaceBook = "F" + UserIDFaceBook + "@" + Application.identifier + ".user";
            }
            user.name = UserNameFaceBook;
        }

        
        
        int LevelNumber = GameDataManager.Instance.getLevelNumber();

        // Uploads the higher level, so local 5 with downloaded 8 sends "8".
        if (LevelNumber < DownLoadLevel)
        {
            user.current_level = DownLoadLevel.ToString();
        }
        else
        {
            user.current_level = LevelNumber.ToString();
        }
        int coinNumber = GameDataManager.Instance.getCoinCountNumber();
        int clourNumber = GameDataManager.Instance.getNumClourBull();
        int cleanNumber = GameDataManager.Instance.getNumCleanBull();
        // Inventory is coins;colour balls;clean balls, for example 120;3;1, which is the order
        // RecoverSet splits back by index.
        user.inventory = coinNumber.ToString() + ";" + clourNumber.ToString() + ";" + cleanNumber.ToString();
        string levelStar = string.Empty;

        // Appends one digit per level from 1 to the local level, so stars 3, 1, 2 give "312";
        // RecoverSet turns each character back into one level's stars.
        for (int i = 1; i <= LevelNumber; i++)
        {
            int star = GameDataManager.Instance.getLevelStar(i);
            levelStar += star.ToString();
        }

        user.level_score = levelStar;

        Post(user, IsGoogle);

    }

    //post请求
    private void Post(UserProfile user, bool IsGoogle)
    {
        var client = new HttpClient();

        // The public field names of UserProfile become the JSON keys that Get and RecoverSet read
        // back.
        string str = JsonMapper.ToJson(user);
        JsonContent content = new JsonContent(str, Encoding.UTF8, "application/json");
        client.Post(new Uri(G.save_server_url + "?key=" + APIKey), content, HttpCompletionOption.AllResponseContent, r =>
        {
            // Only a 200 reply marks the account as logged in, so a failed post leaves
            // UpdateUserData disabled for that account.
            if (r.StatusCode == 200)
            {
                if (IsGoogle)
                {
                    IsGoogleLogin = true;
                }
                else
                {
                    IsFaceBookLogin = true;
                }
            }
        });
    }

    /// <summary>
    /// Rebuilds the record from local progress and uploads it to an existing record. At most one
    /// branch runs per call: with both accounts logged in and SaveGoogle true, only Google is sent,
    /// and Facebook follows when Put's callback calls UpdateUserData(false); with only Facebook
    /// logged in, it is sent whatever SaveGoogle is.
    /// </summary>
    public void UpdateUserData(bool SaveGoogle)
    {
        // Nothing is uploaded until Get or Post has confirmed at least one account.
        if(!IsGoogleLogin && !IsFaceBookLogin)
        {
            return;
        }
        UserProfile user = new UserProfile();

        int LevelNumber = GameDataManager.Instance.getLevelNumber();

        if (LevelNumber < DownLoadLevel)
        {
            user.current_level = DownLoadLevel.ToString();
        }
        else
        {
            user.current_level = LevelNumber.ToString();
        }
        int coinNumber = GameDataManager.Instance.getCoinCountNumber();
        int clourNumber = GameDataManager.Instance.getNumClourBull();
        int cleanNumber = GameDataManager.Instance.getNumCleanBull();
        user.inventory = coinNumber.ToString() + ";" + clourNumber.ToString() + ";" + cleanNumber.ToString();
        string levelStar = string.Empty;

        for (int i = 1; i <= LevelNumber; i++)
        {
            int star = GameDataManager.Instance.getLevelStar(i);
            levelStar += star.ToString();
        }

        user.level_score = levelStar;

        if (IsGoogleLogin && SaveGoogle)
        {
            if (UserNameGoogle.Equals(String.Empty))
            {
                UserNameGoogle = "G" + UserIDGoogle + "@" + Application.identifier + ".user";
            }
            user.name = UserNameGoogle;
            Put(UserNameGoogle, user);
        }

        if ((IsFaceBookLogin && !SaveGoogle) || (IsFaceBookLogin && !IsGoogleLogin))
        {
            if (UserNameFaceBook.Equals(String.Empty))
            {
                UserNameFaceBook = "F" + UserIDFaceBook + "@" + Application.identifier + ".user";
            }
            user.name = UserNameFaceBook;
            Put2(UserNameFaceBook, user);
        }
    }

    //put请求
    private void Put(string username, UserProfile updateuser)
    {

        // Looks up the record by name, then PUTs the new data to that record's id; if the lookup
        // fails or finds no record, nothing is sent.
        var client = new HttpClient();

        // Filled inside the lookup callback from the first matching record only; it stays empty
        // when there is no match.
        string id = string.Empty;
        client.GetString(new Uri(G.save_server_url + "?key=" + APIKey + "&name=" + username), r =>
        {
            if (r.StatusCode != 200)
            {
                return;
            }
            JsonData jd = JsonMapper.ToObject(r.Data);
            // jd["data"] holds the records matching the name; only the first one is used.
            if (jd["data"].Count > 0)
            {
                id = jd["data"][0]["id"].ToString();
            }
            string str = JsonMapper.ToJson(updateuser);
            if (!id.Equals(String.Empty))
            {
                JsonContent postdata = new JsonContent(str, Encoding.UTF8, "application/json");

                client.Put(new Uri(G.save_server_url + id + "/?key=" + APIKey), postdata, HttpCompletionOption.AllResponseContent, r2 =>
                {
                    Debug.Log("Put End == " + r2.PercentageComplete);
                    // Starts the Facebook upload once the Google upload reports 100 percent, which
                    // is how a SaveGoogle call reaches both accounts.
                    if(IsFaceBookLogin && (r2.PercentageComplete == 100))
                    {
                        UpdateUserData(false);
                    }
                });

            }
        });



    }

    //put请求
    private void Put2(string username, UserProfile updateuser)
    {

        // Uses the same lookup-then-PUT steps as Put, for the Facebook record, with no follow-up
        // upload.
        var client = new HttpClient();

        string id = string.Empty;
        client.GetString(new Uri(G.save_server_url + "?key=" + APIKey + "&name=" + username), r =>
        {
            if (r.StatusCode != 200)
            {
                return;
            }
            JsonData jd = JsonMapper.ToObject(r.Data);
            if (jd["data"].Count > 0)
            {
                id = jd["data"][0]["id"].ToString();
            }
            string str = JsonMapper.ToJson(updateuser);
            if (!id.Equals(String.Empty))
            {
                JsonContent postdata = new JsonContent(str, Encoding.UTF8, "application/json");

                client.Put(new Uri(G.save_server_url + id + "/?key=" + APIKey), postdata, HttpCompletionOption.AllResponseContent, r2 =>
                {
                    Debug.Log("Put End FaceBook== " + r2.PercentageComplete);
                });

            }
        });



    }
    #endregion

    #region DownLoad Code

    /// <summary>
    /// Builds or reuses the account's record name, then starts the lookup in Get.
    /// </summary>
    public void GetUserData(bool IsGoogle)
    {
        if(IsGoogle)
        {
            if (UserNameGoogle.Equals(String.Empty))
            {
                UserNameGoogle = "G" + UserIDGoogle + "@" + Application.identifier + ".user";
            }
            Get(UserNameGoogle, true);
        }
        else
        {
            if (UserNameFaceBook.Equals(String.Empty))
            {
                UserNameFaceBook = "F" + UserIDFaceBook + "@" + Application.identifier + ".user";
            }
            Get(UserNameFaceBook, false);
        }
        
    }

    /// <summary>
    /// Looks up the record by name. No match creates one from local progress; a match marks the
    /// account logged in and, if the saved level beats the local level, keeps the reply and asks
    /// MainMenu for the recover panel.
    /// </summary>
    private void Get(string userName, bool IsGoogle)
    {
        var client = new HttpClient();

        client.GetString(new Uri(G.save_server_url + "?key=" + APIKey + "&name=" + userName), r =>
        {
            // A failed lookup changes nothing, so the account stays not logged in.
            if (r.StatusCode != 200)
            {
                return;
            }

            JsonData jd = JsonMapper.ToObject(r.Data);
            if (jd["data"].Count == 0)
            {
                CreateUserData(IsGoogle);
            }
            else
            {
                if (IsGoogle)
                {
                    IsGoogleLogin = true;
                }
                else
                {
                    IsFaceBookLogin = true;
                }
                string current_level = jd["data"][0]["current_level"].ToString();
                // int.Parse throws if the stored level is not a plain integer.
                DownLoadLevel = int.Parse(current_level);
                int LevelNumber = GameDataManager.Instance.getLevelNumber();

                // A server level of 8 against a local 5 offers recovery; an equal or lower level
                // keeps local progress with no prompt.
                if (LevelNumber < DownLoadLevel)
                {
                    jsonRecover = jd;
                    MainMenu main = FindObjectOfType<MainMenu>();
                    // Without a MainMenu in the scene, the reply is kept but no panel appears.
                    if (main)
                    {
                        main.ShowRecoverPanel();
                    }
                }
            }
        });
    }

    /// <summary>
    /// Overwrites local progress with the record kept in jsonRecover, then reloads the current
    /// scene. It needs an earlier Get that found a higher saved level, since jsonRecover is only
    /// set there.
    /// </summary>
    public void RecoverSet()
    {
        string str = jsonRecover["data"][0]["inventory"].ToString();
        // Expects three ;-separated integers in coins, colour, clean order; with fewer parts, the
        // index reads below throw.
        string[] strArray = str.Split(';');

        string level_score = jsonRecover["data"][0]["level_score"].ToString();
        char[] charArray = level_score.ToCharArray();

        Commondata.button_is_first_loading = true;
        // The level comes from DownLoadLevel, parsed in Get, not from jsonRecover again.
        GameDataManager.Instance.setLevelNumber(DownLoadLevel);

        int coinValue = int.Parse(strArray[0]);
        GameDataManager.Instance.setCoinCountNumber(coinValue);
        int colourValue = int.Parse(strArray[1]);
        GameDataManager.Instance.setClourBall(colourValue);
        int cleanValue = int.Parse(strArray[2]);
        GameDataManager.Instance.setCleanBall(cleanValue);
        // Each character is one level's stars, so "312" sets level 1 to 3, level 2 to 1 and level
        // 3 to 2.
        for (int i = 0; i < charArray.Length; i++)
        {
            int star = int.Parse(charArray[i].ToString());
            GameDataManager.Instance.setLevelStar(i + 1, star);
        }

        MainMenu main = FindObjectOfType<MainMenu>();
        // The scene reloads only when a MainMenu is found, and its ads view is removed first.
        if (main)
        {
            main.DestroyAdsView();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
    #endregion

}

namespace CI.HttpClient
{
    /// <summary>
    /// Record shape sent to the server; JsonMapper.ToJson uses these public field names as keys,
    /// and a new instance starts at level 1 with inventory 0;0;0 until the controller fills it.
    /// </summary>
    public class UserProfile
    {

        public string name = "@" + Application.identifier + ".user";
        public string password = "test4";
        public string email = "test4@mail.example";
        public string facebookID = "test4";
        public string game = string.Empty;
        public string current_level = "1";
        public string inventory = "0;0;0";
        public string level_score = "0";
    }

    public class UserProfile1
    {

        public string name = "test4@" + Application.identifier + ".user";
        public string password = "test4";
        public string email = "test4@mail.example";
        public string facebookID = "test4";
        public string game = string.Empty;
        public string current_level = "4";
        public string inventory = "gold:200;score:100";
        public string level_score = "1:1;2:1;3:3";
    }
}
