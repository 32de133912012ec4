/*
 * Keeps the local account's credentials and login state. uuid, password and support code persist
 * in PlayerPrefs; LoadPrefData restores them and resets session and admin state. SetNewUserInfo
 * stores credentials issued by the server, then SetLoginInfo sets the session, admin flag and
 * support code. isCreated, isLogin and isGotData report each stage, so credentials must exist
 * before login.
 */
using UnityEngine;
using System.Collections;

namespace Models
{
    // ユーザー情報
    public class UserAccount
    {
        // ユーザーID
        public int user_id
        {
            get;
            set;
        }

        public string auth_uuid
        {
            get;
            set;
        }

        public string password
        {
            get;
            set;
        }

        public string session;
        public bool is_admin;    // 管理者ユーザーならtrue

		public string support_code = string.Empty;

        // データ読み込み
        public void LoadData()
        {
            LoadPrefData();
        }

        // ユーザー情報をPlayerPrefsから取得
        public void LoadPrefData()
        {
            auth_uuid = PlayerPrefs.GetString("uuid", string.Empty);
            password = PlayerPrefs.GetString("password", string.Empty);
			support_code = PlayerPrefs.GetString ("support_code", string.Empty);

            // Session and admin state are never persisted, so each load starts logged out even
            // when credentials exist.
            session = string.Empty;
            is_admin = false;
        }

        // ユーザー情報が作成済みかどうか
        public bool isCreated()
        {
            return !string.IsNullOrEmpty(auth_uuid);
        }

        // ログイン済みかどうか
        public bool isLogin()
        {
            return !string.IsNullOrEmpty(session);
        }

        // サーバーからデータ取得済みかどうか
        public bool isGotData()
        {
            // user_id is not assigned in this class, so this stays false until other code sets it
            // above zero.
            return (user_id > 0);
        }

        // ユーザーアカウント破棄
        public void ClearAll()
        {
            // Only uuid, password and session are reset; support_code stays in PlayerPrefs and
            // memory, and is_admin is untouched.
            PlayerPrefs.DeleteKey("uuid");
            PlayerPrefs.DeleteKey("password");

            auth_uuid = string.Empty;
            password = string.Empty;
            session = string.Empty;
        }

        // サーバー通信で取得した情報設定
        public bool SetNewUserInfo(Hashtable data)
        {
            // Both keys must be present; otherwise nothing changes and false is returned.
            if (!data.ContainsKey("uuid") || !data.ContainsKey("password"))
            {
                return false;
            }

            auth_uuid = data["uuid"].ToString();
            password = data["password"].ToString();
            
            PlayerPrefs.SetString("uuid", auth_uuid);
            PlayerPrefs.SetString("password", password);

            // New credentials drop any earlier session, so isLogin is false until SetLoginInfo
            // runs.
            session = string.Empty;

            return true;
        }
        
        // ログイン情報を設定
        public bool SetLoginInfo(Hashtable data)
        {
            if (!data.ContainsKey("session"))
            {
                return false;
            }

            session = data["session"].ToString();

            // 管理者ユーザーならtrueを取得
            is_admin = false;
            if (data.ContainsKey("is_admin"))
            {
                bool _is_admin = false;
                if (bool.TryParse(data["is_admin"].ToString(), out _is_admin))
                {
                    is_admin = _is_admin;
                }
            }
            
			// A missing support_code keeps the current value instead of clearing it.
			if (data.ContainsKey ("support_code")) 
			{
				support_code = data ["support_code"].ToString ();
				PlayerPrefs.SetString ("support_code", support_code);
			}
            return true;
        }
    }
}
