/*
 * Puts a chosen or stored image into the UserAvatar texture, and moves or copies images into the
 * persistent data folder. Awake hooks the Android chooser events and OnDestroy unhooks them.
 * SelectPictureFromAlbum stores a callback, opens the native chooser and waits. A pick then runs
 * ProcessPickedImage, which calls LoadPicture and finally sets _isDone; a cancel sets _isDone
 * directly. All coroutines share the _isDone, _isSuccess, path and callback fields, so overlapping
 * operations overwrite each other's status.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class ImagePicker : MonoBehaviour
{
	/// <summary>
	/// Destination name inside persistentDataPath for IESaveImageAtPath; after a save,
	/// LoadedFilePath holds only this bare name, and IELoadToTexture resolves it against persistent
	/// data.
	/// </summary>
	private const string AVATAR_FILE_NAME = "avatar.png";
	
	public UITexture UserAvatar;
	
	/// <summary>
	/// May hold a full path (after a pick) or a bare file name (after a save or an album copy).
	/// </summary>
	private string _loadedFilePath;
	
	private bool _isSuccess = false;
	/// <summary>
	/// Polled by the wait loop in LoadPictureFromAlbum; only the cancel handler, the end of
	/// LoadPicture and the save coroutine set it back to true.
	/// </summary>
	private bool _isDone = false;
	/// <summary>
	/// Set only by SelectPictureFromAlbum. One pick can invoke it several times: with the raw path,
	/// again after the load succeeds, and again after a save.
	/// </summary>
	private Action<string> _onSelectImageFinish;
	
	public string LoadedFilePath { get { return _loadedFilePath; } set { _loadedFilePath = value; } }
	
	public bool IsSuccess { get { return _isSuccess; } }
	
	/// <summary>
	/// The events are static, so they keep a reference to this handler until it is removed;
	/// OnDestroy removes it so a destroyed picker gets no further events.
	/// </summary>
	void Awake()
	{
		// listen to the chooser events
		EtceteraAndroidManager.photoChooserSucceededEvent += ImagePickerChooseImageEvent;
		EtceteraAndroidManager.albumChooserSucceededEvent += ImagePickerChooseImageEvent;
		EtceteraAndroidManager.photoChooserCancelledEvent += ImagePickerCancelledEvent;
		EtceteraAndroidManager.albumChooserCancelledEvent += ImagePickerCancelledEvent;
	}
	
	void OnDestroy()
	{
		// remove all event handlers
		EtceteraAndroidManager.photoChooserSucceededEvent -= ImagePickerChooseImageEvent;
		EtceteraAndroidManager.albumChooserSucceededEvent -= ImagePickerChooseImageEvent;
		EtceteraAndroidManager.photoChooserCancelledEvent -= ImagePickerCancelledEvent;
		EtceteraAndroidManager.albumChooserCancelledEvent -= ImagePickerCancelledEvent;
	}
	
	private IEnumerator IELoadToTexture(string fileName)
	{
		_isSuccess = false;
		string filePath = fileName;
		
		if (!File.Exists(filePath))
			filePath = Path.Combine(Application.persistentDataPath, fileName);
		
		if (!File.Exists(filePath))
			filePath = Path.Combine(Application.streamingAssetsPath, fileName);
		
		if (!filePath.Contains("://"))
			filePath = @"file://" + filePath;
		
		using (WWW www = new WWW(filePath)) {
			yield return www;
			
			if (string.IsNullOrEmpty(www.error) == true && www.texture != null) {
				Texture2D downloadedTexture = www.texture;
				UserAvatar.mainTexture = downloadedTexture;
				_isSuccess = true;
			}
			else {
				_isSuccess = false;
				Debug.Log("ImagePicker: Texture load failed.");
			}
		}
	}
	
	public Coroutine SelectPictureAtName(string fileName)
	{
		return StartCoroutine(LoadPicture(fileName));
	}
	
	/// <summary>
	/// _isDone becomes true whether or not the load worked, which ends the wait loop in
	/// LoadPictureFromAlbum. The path and callback are updated only on success.
	/// </summary>
	private IEnumerator LoadPicture(string fileName)
	{
		_isDone = false;
		
		yield return StartCoroutine(IELoadToTexture(fileName));
		
		if (_isSuccess) {
			_loadedFilePath = fileName;
			if (_onSelectImageFinish != null) {
				_onSelectImageFinish(_loadedFilePath);
			}
		}
		_isDone = true;
	}
	
	public Coroutine SelectPictureFromAlbum(Action<string> callBack = null)
	{
		_onSelectImageFinish = callBack;
		return StartCoroutine(LoadPictureFromAlbum());
	}
	
	private IEnumerator LoadPictureFromAlbum()
	{
		_isDone = false;
		_isSuccess = false;

		AndroidJavaClass UtilClass = new AndroidJavaClass("com.beltelio.util.Util");
		// Opens the native photo options; the result comes back later through the chooser events,
		// not as a return value.
		UtilClass.CallStatic("PromToSelectPhotoOptions", 128, 128);
		
		// Yields every frame until a cancel event or the LoadPicture run started by a pick sets
		// _isDone.
		while (_isDone == false) { yield return null; }
	}
	
	private void ImagePickerCancelledEvent()
	{
		_isDone = true;
		_isSuccess = false;
	}
	
	private void ImagePickerChooseImageEvent(string imagePath)
	{
		StartCoroutine(ProcessPickedImage(imagePath));
	}
	
	/// <summary>
	/// The callback gets the raw path before the file is confirmed to exist. The loop then waits
	/// frame by frame until the file appears, waits one more end of frame, and loads it.
	/// </summary>
	private IEnumerator ProcessPickedImage(string imagePath)
	{
		_loadedFilePath = imagePath;
		if (_onSelectImageFinish != null) {
			_onSelectImageFinish(_loadedFilePath);
		}
		
		while (!File.Exists(imagePath)) { yield return null; }
		
		yield return new WaitForEndOfFrame();
		
		yield return StartCoroutine(LoadPicture(imagePath));
	}
	
	public Coroutine SaveLoadedImage()
	{
		return StartCoroutine(IESaveImageAtPath(_loadedFilePath));
	}
	
	public Coroutine SaveImageAtPath(string imagePath)
	{
		return StartCoroutine(IESaveImageAtPath(imagePath));
	}
	
	/// <summary>
	/// A missing source logs an error and ends with _isDone true and _isSuccess false. Otherwise
	/// the file is moved, not copied, to avatar.png under persistent data.
	/// </summary>
	private IEnumerator IESaveImageAtPath(string imagePath)
	{
		_isDone = false;
		_isSuccess = false;
		
		string avatarFilePath = Path.Combine(Application.persistentDataPath, AVATAR_FILE_NAME);
		
		if (!File.Exists(imagePath)) {
			Debug.LogError("ImagePicker File Not Found");
			_isDone = true; yield break;
		}
		
		// File.Move throws if the destination already exists, so an older avatar is deleted first.
		if (File.Exists(avatarFilePath))
			File.Delete(avatarFilePath);
		
		File.Move(imagePath, avatarFilePath);
		Debug.Log (">> Save file: " + imagePath + " to: " + avatarFilePath);
		
		// Continues only once the destination exists and the source is gone.
		while (!File.Exists(avatarFilePath) || File.Exists(imagePath)) { yield return null; }
		
		_loadedFilePath = AVATAR_FILE_NAME;
		if (_onSelectImageFinish != null) {
			_onSelectImageFinish(_loadedFilePath);
		}
		
		Debug.Log (">> Saved file!");
		
		yield return new WaitForEndOfFrame();
		
		_isDone = true;
		_isSuccess = true;
	}
	
	public Coroutine SaveFileFromAlbum(string fileName)
	{
		return StartCoroutine(IESaveImageFromAlbum(fileName));
	}
	
	/// <summary>
	/// Reads only from streamingAssetsPath, re-encodes the image as PNG and writes it under
	/// persistentDataPath with the same name. It never touches _isDone or _isSuccess.
	/// </summary>
	private IEnumerator IESaveImageFromAlbum(string fileName)
	{
		string targetPath = Path.Combine(Application.persistentDataPath, fileName);
		string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
		if (!filePath.Contains("://")) 
			filePath = @"file://" + filePath;
		
		using (WWW www = new WWW(filePath)) {
			yield return www;
			
			if (string.IsNullOrEmpty(www.error) == true && www.texture != null) {
				Texture2D downloadedTexture = www.texture;
				
				byte[] bytes = downloadedTexture.EncodeToPNG();
				// The texture is used only for its PNG bytes, so it is destroyed as soon as they
				// are encoded.
				Destroy(downloadedTexture);
				File.WriteAllBytes(targetPath, bytes);
				
				while (!File.Exists(targetPath)) { yield return null; }
				
				_loadedFilePath = fileName;
				if (_onSelectImageFinish != null) {
					_onSelectImageFinish(_loadedFilePath);
				}
			}
			else {
				Debug.Log("ImagePicker: Texture load failed.");
			}
		}
	}
	
	public void DelLoadedImage()
	{
		// The stored value is tried as a path first, then under persistent data, as the load does.
		string filePath = File.Exists(_loadedFilePath) ? _loadedFilePath : Path.Combine(Application.persistentDataPath, _loadedFilePath ?? "");
		// With a null stored path the fallback is the persistent data folder itself; File.Exists
		// returns false for a directory, so nothing is deleted.
		if (File.Exists(filePath)) {
			File.Delete(filePath);
			Debug.Log (">> Deleted file: " + filePath);
		}
	}
}
