/*
 * Shares a message and optional image to Facebook or Twitter on Android. A click stores a
 * ShareInfo, then either starts login or opens a text-input composer. A login-success event
 * reopens that composer from the stored ShareInfo. The composer's OK event posts the edited text,
 * with the image bytes when the file exists. The shareInfo field carries the pending request
 * across these callbacks and is cleared after a post, on cancel, or on a failed login. Subclasses
 * supply the messages and image path by overriding the virtual methods.
 */
using System.IO;
using UnityEngine;
using Prime31;

public class ShareInfo
{
	public int type; //1 - facebook 2 - twitter
	public string text;
	public string imgPath;
	public ShareInfo(int type, string text, string imgPath)
	{
		this.type = type;
		this.text = text;
		this.imgPath = imgPath;
	}
}

public class ShareController : MonoBehaviour 
{
	private const string TW_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	private const string TW_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	private const string IMAGE_NAME = "screen_shot.png";
	private const string IMAGE_NAME_SHARE = "share_screen_shot.png";
	
	private string _facebookMessage;
	private string _facebookPathToImage;
	
	/// <summary>
	/// Awake sets this to the most recently woken controller, and isActive reads it.
	/// </summary>
	private static ShareController _instance;

	private ShareInfo shareInfo;
	
	/// <summary>
	/// Returns false when no controller has woken or its object is gone; otherwise it reflects
	/// activeInHierarchy.
	/// </summary>
	public static bool isActive()
	{
		if(_instance == null || _instance.gameObject == null)
		{
			return false;
		}
		return _instance.gameObject.activeInHierarchy;
	}
	
	protected virtual string MessageFb()
	{
		return string.Empty;
	}
	
	protected virtual string MessageTw()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// The default is empty, so File.Exists fails and both composing and posting fall back to text
	/// only.
	/// </summary>
	protected virtual string ImagePath()
	{
		return string.Empty;
	}
	
	protected string ScreenShotImagePath()
	{
		// Builds a fixed share-image path inside the app's persistent data folder, for subclasses
		// to return.
		return Application.persistentDataPath + "/" + IMAGE_NAME_SHARE;
	}
	
	void Awake()
	{
		_instance = this;
	}

	protected virtual void OnTextInputCancelClick()
	{
		Debug.Log("OnTextInputCancelClick");
		shareInfo = null;
	}

	protected virtual void FBPostImgOk(string str, object obj)
	{
		Debug.Log("PostImgOk: " + str);
	}
	
	protected virtual void twRequestSucceededEvent( object obj )
	{
		Debug.Log( "twRequestSucceededEvent: " );
	}
	
	protected virtual void twRequestFailedEvent( string error )
	{
		Debug.Log( "twRequestFailedEvent: " + error );
	}
	
	void OnEnable()
	{
		// Each subscription here is undone in OnDisable, so a disabled controller receives no
		// callbacks; CustomShareManager.Instance must exist whenever this runs.
		CustomShareManager.Instance.onTextInputOKClick += OnTextInputOKClick;
		CustomShareManager.Instance.onTextInputCancelClick += OnTextInputCancelClick;
		
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		
		TwitterManager.loginSucceededEvent += loginDidSucceedEvent;
		TwitterManager.loginFailedEvent += loginDidFailEvent;
		
		TwitterManager.requestDidFinishEvent += twRequestSucceededEvent;
		TwitterManager.requestDidFailEvent += twRequestFailedEvent;
	}

	void OnDisable()
	{
		CustomShareManager.Instance.onTextInputOKClick -= OnTextInputOKClick;
		CustomShareManager.Instance.onTextInputCancelClick -= OnTextInputCancelClick;
		
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		
		TwitterManager.loginSucceededEvent -= loginDidSucceedEvent;
		TwitterManager.loginFailedEvent -= loginDidFailEvent;
		
		TwitterManager.requestDidFinishEvent -= twRequestSucceededEvent;
		TwitterManager.requestDidFailEvent -= twRequestFailedEvent;
	}

	void Start()
	{
		FacebookAndroid.init(true);
		TwitterAndroid.init(TW_KEY, TW_SECRET);
	}
	
	public void OnFbClick()
	{
		string sPath = ImagePath();
		string message = MessageFb();

		// The request is stored before the session check so LoginSuccess can reopen the composer
		// after the login round trip.
		shareInfo = new ShareInfo(1, message, sPath);
		
		if (!FacebookAndroid.isSessionValid()) 
		{
			Debug.LogError("go to login");
			FacebookAndroid.loginWithPublishPermissions(new string[] { "publish_actions" });
			return;
		}
		
		Debug.LogError("go to onpen composer");
		ShowAndroidComposer(message, sPath, true);
	}

	void SessionOpenedEventSuccess()
	{
	}
	
	public void OnTwClick()
	{
		string sPath = ImagePath();
		string message = MessageTw();
		
		shareInfo = new ShareInfo(2, message, sPath);
		
		if (!TwitterAndroid.isLoggedIn()) 
		{
			Debug.LogError("twitter login");
			TwitterAndroid.showLoginDialog();
			return;
		}
		
		Debug.LogError("twitter show composer");
		ShowAndroidComposer(message, sPath, false);
	}
	
	void ShowAndroidComposer(string text, string pathToImage, bool isFacebook)
	{
		// The title uses the "facebook" key for both networks.
		string title = Localization.instance.Get("facebook");
		string cancel = Localization.instance.Get("cancel");
		string post = Localization.instance.Get("post");
		
		// Image bytes are attached to the input only when the file exists at this moment.
		if (File.Exists(pathToImage))
		{
			Debug.Log("ShowAndroidComposer: 1 " + pathToImage);
			byte[] img = File.ReadAllBytes(pathToImage);
			SSTextInput.ShowTextInput(title, text, 420, cancel, post, isFacebook, img);
		}
		else
		{
			Debug.Log("ShowAndroidComposer: 2 " + text);
			SSTextInput.ShowTextInput(title, text, 420, cancel, post, isFacebook);
		}
	}
	
	void OnTextInputOKClick(string text)
	{
		Debug.Log("OnTextInputOKClick: " + text);
		
		// The text comes from the input field, so the user's edits replace the stored message.
		PostImage(text);
	}
	
	void PostImage(string text)
	{
		// This is null when nothing is pending, for example after a cancel or a failed login.
		if(shareInfo != null)
		{
			Debug.Log("PostImage: shareInfo.imgPath: " + shareInfo.imgPath);
			if(shareInfo.type == 1)
			{
				if (File.Exists(shareInfo.imgPath))
				{
					Debug.Log("Facebook.instance.postImage(img, " + text + ", FBPostImgOk);" + shareInfo.imgPath);
					byte[] img = File.ReadAllBytes(shareInfo.imgPath);
					Facebook.instance.postImage (img, text, FBPostImgOk);
				}
				else
				{
					Debug.Log("File not exists: " + shareInfo.imgPath);
					Facebook.instance.postMessage(text,  FBPostImgOk);
				}
			}
			else if(shareInfo.type == 2)
			{
				if (File.Exists(shareInfo.imgPath))
				{
					byte[] img = File.ReadAllBytes(shareInfo.imgPath);
					Debug.Log("TwitterAndroid.postUpdateWithImage(text, img);");
					TwitterAndroid.postStatusUpdate(text, img);
				}
				else
				{
					Debug.Log("TwitterAndroid.postUpdate(text);");
					TwitterAndroid.postStatusUpdate(text);
				}
			}
			// Cleared after every post attempt, including unknown types, so a later OK click finds
			// nothing to resend.
			shareInfo = null;
		}
		else
		{
			Debug.Log("shareInfo == NULL!!");
		}
	}
	
	void loginDidSucceedEvent( string e )
	{
		LoginSuccess();
	}
	
	void sessionOpenedEvent()
	{
		LoginSuccess();
	}
	
	/// <summary>
	/// Both networks' login callbacks share this, so the pending type, not the network that logged
	/// in, decides which composer opens.
	/// </summary>
	void LoginSuccess()
	{
		Debug.LogError("login success ! +++");
		if(shareInfo != null)
		{
			if(shareInfo.type == 1)
			{
				Debug.LogError("show composer 1");
				ShowAndroidComposer(shareInfo.text, shareInfo.imgPath, true);
			}
			else if(shareInfo.type == 2)
			{
				Debug.LogError("show composer 2");
				ShowAndroidComposer(shareInfo.text, shareInfo.imgPath, false);
			}
		}
	}
	
	void loginDidFailEvent( string error )
	{
		Debug.Log("loginDidFailEvent: " + error);
		
		// Dropping the pending request means a later login success opens no composer.
		shareInfo = null;
	}
	
	void loginFailedEvent( P31Error error )
	{
		shareInfo = null;
	}
}
