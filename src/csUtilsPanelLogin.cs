/*
 * Runs the login panel: restores saved credentials, feeds on-screen keyboard input into whichever
 * of two fields is selected, and logs in through AVOSCloud. Login and the device check run as
 * tasks whose continuations only write CheckIEMIState; Update reads that code, shows tips, saves
 * credentials and loads scene 1. When the user record asks for it, CheckIEMI looks up an MD5 of
 * the device serial in a whitelist first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public class csUtilsPanelLogin : MonoBehaviour {

	public Image m_UserNameSelectedImg;
	public Image m_PasswordSelectedImg;

	public Text m_UserNameText;
	public Text m_PasswordText;

	public CanvasGroup m_TipsGroup;
	public Text m_TipsText;

	private bool m_UserNameSelected = false;
	private bool m_PasswordSelected = false;

	/// <summary>
	/// 0 idle, 1 login failed, 2 login ok without device check, 3 device check needed, 4 check
	/// pending, 5 device not listed, 6 device listed, 7 account not runnable.
	/// </summary>
	int CheckIEMIState = 0;

	public Toggle m_RemeberPWD;

	private string SNCode = string.Empty;


	/// <summary>
	/// Mirror of the selected field: switching fields copies that field's text in, and typing or
	/// deleting edits both.
	/// </summary>
	public Text m_TempFiledText;

	private string userId = string.Empty;

	// Use this for initialization
	void Start () {
		m_UserNameText.text = PlayerPrefs.GetString("UserName",string.Empty);
		m_PasswordText.text = PlayerPrefs.GetString("Password",string.Empty);

		m_RemeberPWD.isOn = PlayerPrefs.GetInt("RemeberPWD",0)==0?false:true;

		SelectUserNameInputField();

		//获取序列号
		AndroidJavaObject jo = new AndroidJavaObject("android.os.Build");
		// Reads the static SERIAL string of android.os.Build through the Java bridge.
		SNCode = jo.GetStatic<string>("SERIAL");
	}

	public void SelectUserNameInputField(){
		// Does nothing when already selected, so the mirror text is not reset.
		if(!m_UserNameSelected) {
			m_UserNameSelectedImg.enabled = true;
			m_PasswordSelectedImg.enabled = false;

			m_UserNameSelected = true;
			m_PasswordSelected = false;

			m_TempFiledText.text = m_UserNameText.text;
		}
	}

	public void SelectPasswordInputField(){
		if(!m_PasswordSelected) {
			m_UserNameSelectedImg.enabled = false;
			m_PasswordSelectedImg.enabled = true;

			m_UserNameSelected = false;
			m_PasswordSelected = true;

			m_TempFiledText.text = m_PasswordText.text;
		}
	}

	public void LoginAction(){
		// Stops a running fade so a new tip starts at full alpha for its full hold time.
		StopCoroutine("TipsFadeOut");
		if(string.IsNullOrEmpty(m_UserNameText.text)){
			m_TipsText.text = "提示：用户名不正确";

			m_TipsGroup.alpha = 1;
			StartCoroutine("TipsFadeOut");
		}else if(string.IsNullOrEmpty(m_PasswordText.text)){
			m_TipsText.text = "提示：密码不正确";
			
			m_TipsGroup.alpha = 1;
			StartCoroutine("TipsFadeOut");
		}else{
			Login(m_UserNameText.text, m_PasswordText.text);
		}
	}


	void Login (string userName,string pwd)
	{
		// The continuation may run off the main thread, so it only sets a state code for Update to
		// act on.
		AVOSCloud.AVUser.LogInAsync(userName, pwd).ContinueWith(t =>
		                                                        {
			if (t.IsFaulted || t.IsCanceled)
			{
				// 登录失败（可能是密码错误）
				CheckIEMIState = 1;
			}
			else
			{
				// 登录成功
				if(t.Result.Get<bool>("Runnable")){
					userId = t.Result.ObjectId;
					if(t.Result.Get<bool>("CheckIEMI")){
						CheckIEMIState = 3;
					}else{
						CheckIEMIState = 2;
					}
					csUtilsSettings.m_Watermark = t.Result.Get<string>("watermark");
				}else{
					CheckIEMIState = 7;
				}
			}
		});
	}

	void Update(){
		if(CheckIEMIState == 1){
			CheckIEMIState = 0;
			m_TipsText.text = "提示：请填写正确用户名和密码";
			
			m_TipsGroup.alpha = 1;
			StartCoroutine("TipsFadeOut");
		}else if(CheckIEMIState == 2){
			// Credentials are saved only on success with the toggle on; an unchecked toggle leaves
			// earlier saved values in place.
			if(m_RemeberPWD.isOn){
				PlayerPrefs.SetString("UserName",m_UserNameText.text);
				PlayerPrefs.SetString("Password",m_PasswordText.text);
				PlayerPrefs.SetInt("RemeberPWD",1);
			}
			CheckIEMIState = 0;
			Application.LoadLevel(1);
		}else if(CheckIEMIState == 3){
			if(m_RemeberPWD.isOn){
				PlayerPrefs.SetString("UserName",m_UserNameText.text);
				PlayerPrefs.SetString("Password",m_PasswordText.text);
				PlayerPrefs.SetInt("RemeberPWD",1);
			}
			// Moving to 4 before the query starts keeps Update from issuing it again next frame.
			CheckIEMIState = 4;
			CheckIEMI();
			
		}else if(CheckIEMIState == 5){
			CheckIEMIState = 0;
			m_TipsText.text = "提示：该设备不允许使用本游戏";
			
			m_TipsGroup.alpha = 1;
			StartCoroutine("TipsFadeOut");
		}else if(CheckIEMIState == 6){
			CheckIEMIState = 0;
			
			Application.LoadLevel(1);
		}else if(CheckIEMIState == 7){
			CheckIEMIState = 0;
			m_TipsText.text = "提示：该设备不允许使用本游戏";
			
			m_TipsGroup.alpha = 1;
			StartCoroutine("TipsFadeOut");
		}
	}

	void CheckIEMI(){

		string tmp = MD5(SNCode);

		AVOSCloud.AVQuery<AVOSCloud.AVObject> query = new AVOSCloud.AVQuery<AVOSCloud.AVObject>("IEMIWhiteList")
			.WhereEqualTo("userID", userId)
				.WhereEqualTo("IEMI", tmp);
		query.FindAsync().ContinueWith(t =>
		                               {
			IEnumerable<AVOSCloud.AVObject> result = t.Result;
			
			// No row matching this user and hashed serial means the device is refused.
			int Count = result.Count();
			if(Count == 0){
				CheckIEMIState = 5;
			}else{
				CheckIEMIState = 6;
			}
		}
		);

	}

	private string MD5(string str)
	{
		byte[] hashBytes = System.Text.Encoding.Default.GetBytes(str);
		
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] o = md5.ComputeHash(hashBytes);
		// Uppercase hex with the dashes removed, 32 characters for MD5's 16 bytes.
		return BitConverter.ToString(o).Replace("-", String.Empty);
	}

	/// <summary>
	/// Holds the tip two seconds, then lowers alpha by one per second, about one more second.
	/// </summary>
	IEnumerator TipsFadeOut(){
		yield return new WaitForSeconds(2);
		while(m_TipsGroup.alpha>0){
			m_TipsGroup.alpha -=Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		m_TipsGroup.alpha = 0;
	}

	#region KeyboardComponent
	public void DoneAction(){
		if(m_UserNameSelected){
			SelectPasswordInputField();
		}else if(m_PasswordSelected){
			LoginAction();
		}
	}

	public void InputChar(string str){
		// Each field stops accepting input at 12 characters; whitespace around the input is
		// trimmed before appending.
		if(m_UserNameSelected && m_UserNameText.text.Length<12){
			m_TempFiledText.text +=str.Trim();
			m_UserNameText.text+=str.Trim();
		}else if(m_PasswordSelected && m_PasswordText.text.Length<12){
			m_TempFiledText.text+=str.Trim();
			m_PasswordText.text+=str.Trim();
		}
		
	}
	
	public void DeleteChar(){
		
		if(m_UserNameSelected && !string.IsNullOrEmpty(m_UserNameText.text)){
			// The mirror loses a character together with the field so the two stay equal.
			m_TempFiledText.text = m_TempFiledText.text.Remove(m_TempFiledText.text.Length-1,1);
			m_UserNameText.text = m_UserNameText.text.Remove(m_UserNameText.text.Length-1,1);
		}else if(m_PasswordSelected && !string.IsNullOrEmpty(m_PasswordText.text)){
			m_TempFiledText.text = m_TempFiledText.text.Remove(m_TempFiledText.text.Length-1,1);
			m_PasswordText.text = m_PasswordText.text.Remove(m_PasswordText.text.Length-1,1);
		}
	}
	#endregion
}
