/*
 * Exercises game components directly, outside the scene flow. It covers album and streaming-asset
 * image picking, rank rows with downloaded avatars, the virtual list, animation lists that play by
 * id, even Bezier spacing, the texture cache, the 3D grid touch controller and the sound manager.
 * Helpers write real PNG files with StbImageWriteSharp and decode them with StbImageSharp, so
 * copies and texture sizes can be checked. Others build GameObject trees by hand with the fields
 * each component needs, and time is advanced with Host.Step and Host.Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The first commit's parts that no scene uses, driven directly.</summary>
public class PartsTests : World
{
	/// <summary>
	/// Writes a size-by-size RGBA PNG filled with a repeating byte pattern, so the image is not
	/// uniform and copies can be compared pixel by pixel. It creates the folder first and returns
	/// the full path.
	/// </summary>
	static string Png(string dir, string name, int size)
	{
		Directory.CreateDirectory(dir);
		string path = Path.Combine(dir, name);
		byte[] rgba = new byte[size * size * 4];
		for (int i = 0; i < rgba.Length; i++) rgba[i] = (byte)(i * 37 + 11);
		using (FileStream f = File.Create(path)) new StbImageWriteSharp.ImageWriter().WritePng(rgba, size, size, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, f);
		return path;
	}

	static byte[] Pixels(string path)
	{
		// Decodes a PNG back to RGBA bytes, so two files are compared by content rather than by
		// their encoded bytes.
		return StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlueAlpha).Data;
	}

	static ImagePicker Picker(out List<string> reported)
	{
		// Builds a picker with an avatar texture and starts an album selection whose callback
		// appends every reported path to the list returned through out.
		ImagePicker picker = new GameObject("Picker").AddComponent<ImagePicker>();
		picker.UserAvatar = new GameObject("Avatar").AddComponent<UITexture>();
		// The lambda captures the local r because C# does not allow an out parameter inside a
		// lambda.
		var r = reported = new List<string>();
		picker.SelectPictureFromAlbum(p => r.Add(p));
		return picker;
	}

	[Fact]
	public void ImagePickerTakesTheAlbumsAnswerAndMovesItToTheAvatar()
	{
		List<string> reported;
		ImagePicker picker = Picker(out reported);
		// Starting the selection issues a single Android call asking for a 128 by 128 photo.
		Assert.Equal(new[] { "com.beltelio.util.Util.PromToSelectPhotoOptions(128, 128)" }, Host.AndroidCalls);
		string photo = Png(Path.Combine(Application.persistentDataPath, "album"), "photo.png", 3);
		// Raising album success with a 3 by 3 photo loads it into the avatar and reports the path
		// twice.
		EtceteraAndroidManager.RaiseAlbumChooserSucceeded(photo);
		Host.Run(0.1f);
		Assert.True(picker.IsSuccess);
		Assert.Equal(3, picker.UserAvatar.mainTexture.width);
		Assert.Equal(new[] { photo, photo }, reported);

		// Saving moves the picked file to avatar.png in persistent data, removes the original and
		// reports the new name last.
		picker.SaveLoadedImage();
		Host.Run(0.1f);
		string avatar = Path.Combine(Application.persistentDataPath, "avatar.png");
		Assert.True(File.Exists(avatar) && !File.Exists(photo));
		Assert.Equal("avatar.png", reported[reported.Count - 1]);
	}

	[Fact]
	public void ImagePickerCopiesFromStreamingAssetsLoadsByNameOrPathAndDeletes()
	{
		// A unique name keeps this file apart from others in the shared streaming assets folder,
		// and finally removes it even if an assertion fails.
		string name = "pick-" + Guid.NewGuid().ToString("N") + ".png";
		string streamed = Png(Application.streamingAssetsPath, name, 5);
		try {
			List<string> reported;
			ImagePicker picker = Picker(out reported);
			// The copy lands in persistent data and the source stays, and Pixels shows the two
			// images match.
			picker.SaveFileFromAlbum(name);
			Host.Run(0.1f);
			string copy = Path.Combine(Application.persistentDataPath, name);
			Assert.True(File.Exists(copy) && File.Exists(streamed));
			Assert.Equal(Pixels(streamed), Pixels(copy));
			Assert.Equal(new[] { name }, reported);

			// A bare name is looked up in persistent data, so that delete removes the copy. A full
			// path is used as given, so the second delete removes the streamed file itself.
			picker.SelectPictureAtName(name);
			Host.Run(0.1f);
			Assert.True(picker.IsSuccess);
			Assert.Equal(5, picker.UserAvatar.mainTexture.width);
			picker.DelLoadedImage();
			Assert.False(File.Exists(copy));

			picker.SelectPictureAtName(streamed);
			Host.Run(0.1f);
			picker.DelLoadedImage();
			Assert.False(File.Exists(streamed));
		} finally {
			// File.Delete does not throw for a file that is already gone, so this also works after
			// the test's own delete.
			File.Delete(streamed);
		}
	}

	[Fact]
	public void RankItemShowsATextureOrADownloadedAvatarAndKeepsItWhenTheDownloadFails()
	{
		// Builds the row's Avatar texture and its three labels, which the test reads back by child
		// name.
		GameObject row = new GameObject("Row");
		UITexture avatar = null;
		foreach (string n in new[] { "Avatar", "Name", "RankNum", "ScoreNum" }) {
			GameObject child = new GameObject(n);
			child.transform.parent = row.transform;
			if (n == "Avatar") avatar = child.AddComponent<UITexture>(); else child.AddComponent<UILabel>();
		}
		RankItem item = row.AddComponent<RankItem>();
		Texture2D tex = new Texture2D(2, 2);
		// A Texture2D argument is shown as is, while a URL string is downloaded.
		item.SetRank("Ann", tex, "1", "900");
		Assert.Same(tex, avatar.mainTexture);
		Assert.Equal("Ann 1 900", string.Join(" ", Label(row, "Name"), Label(row, "RankNum"), Label(row, "ScoreNum")));

		item.SetRank("Bob", "file://" + Png(Application.persistentDataPath, "bob.png", 6), "2", "800");
		Host.Run(0.1f);
		Assert.Equal(6, avatar.mainTexture.width);
		Texture bob = avatar.mainTexture;
		// A failed download keeps the previous texture but still updates the labels.
		item.SetRank("Cy", "file:///nowhere/cy.png", "3", "700");
		Host.Run(0.1f);
		Assert.Same(bob, avatar.mainTexture);
		Assert.Equal("Cy", Label(row, "Name"));
	}

	static string Label(GameObject root, string child)
	{
		// Reads the UILabel text of a named direct child.
		return root.transform.Find(child).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Keeps whatever SetData receives, so the test can check that items get the caller's own
	/// Hashtable.
	/// </summary>
	class DataRow : ListItemController
	{
		public object Data;
		public override void SetData(Hashtable hash) { Data = hash; }
	}

	static ListController MakeList(ListDirection direction)
	{
		// The prefab sits under an inactive holder so it never runs itself, and only its clones
		// are live.
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		GameObject prefab = new GameObject("Row");
		prefab.transform.parent = holder.transform;
		UISprite s = prefab.AddComponent<UISprite>();
		// The 100 by 400 sprite gives the item size used for layout.
		s.width = 100;
		s.height = 400;
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<Camera>();
		// The corners span 400 by 600 and mark the visible area.
		GameObject top = new GameObject("TopLeft"), bottom = new GameObject("BottomRight");
		top.transform.localPosition = new Vector3(-200, 300, 0);
		bottom.transform.localPosition = new Vector3(200, -300, 0);

		// The list stays inactive until its fields are filled, and the test then activates it and
		// calls Init.
		GameObject go = new GameObject("List");
		go.SetActive(false);
		ListController list = go.AddComponent<ListController>();
		list.topLeft = top;
		list.bottomRight = bottom;
		list.item = prefab;
		list.camera = cam;
		list.columns = 1;
		list.rows = 1;
		// Twelve items, with one column and one row per page, are created 0.1 s apart. moveOffset
		// 410 is one item height plus twice the 5 padding.
		list.itemNum = 12;
		list.itemPadding = new Vector2(0, 5);
		list.delayCreateTime = 0.1f;
		list.direction = direction;
		list.listType = ListType.DisableUpAndDown;
		list.moveOffset = 410;
		prefab.AddComponent<DataRow>();
		return list;
	}

	[Fact]
	public void ListControllerCreatesLaysOutReportsAndKeepsItemsNearTheViewActive()
	{
		ListController list = MakeList(ListDirection.Vertical);
		GameObject go = list.gameObject;
		var events = new List<string>();
		list.onItemTap = (i, o) => events.Add("tap " + i + " " + o.name);
		list.onDragStart = i => events.Add("start " + i);
		list.onDragEnd = i => events.Add("end " + i);
		list.onAllItemCreated = () => events.Add("all");
		go.SetActive(true);
		list.Init(0);

		// One item exists after one step. At 0.1 s each, half a second more gives four to seven
		// depending on frame timing, and 1.5 s in all gives twelve and fires onAllItemCreated
		// once.
		Host.Step();
		Transform table = go.transform.Find("Table");
		Assert.Equal(1, table.childCount);
		Host.Run(0.5f);
		Assert.InRange(table.childCount, 4, 7);
		Assert.Empty(events);
		Host.Run(1f);
		Assert.Equal(12, table.childCount);
		Assert.Equal(new[] { "all" }, events);
		for (int i = 0; i < 12; i++) {
			// Item i centres at x 50, half the width, and y -205 - 410i. The first item sits half
			// its 400 height plus 5 padding below the top, and each later one is 410 lower, so
			// item 3 is at -1435.
			Assert.Equal(new Vector3(50, -205 - 410 * i, 0), table.GetChild(i).localPosition);
			Assert.Equal(Vector3.one, table.GetChild(i).localScale);
		}
		// Only items near the 600-high view stay active, which is five of twelve at the start.
		Assert.Equal("111110000000", Active(table));

		// A tap reports its index and item name, and each drag reports start and end with the
		// index. Dragging item 4 activates every item, and dragging item 10 leaves only the last
		// six active.
		table.GetChild(2).gameObject.SendMessage("OnClick");
		Drag(table.GetChild(4).gameObject);
		Assert.Equal("111111111111", Active(table));
		Drag(table.GetChild(10).gameObject);
		Assert.Equal("000000111111", Active(table));
		Assert.Equal(new[] { "all", "tap 2 Item2", "start 4", "end 4", "start 10", "end 10" }, events);

		// On a vertical list MoveUpLeft moves it up by 410, and the active window shifts to the
		// first six items.
		list.MoveUpLeft();
		Host.Run(2f);
		Assert.Equal(410, go.transform.localPosition.y, 3);
		Assert.Equal("111111000000", Active(table));

		// A horizontal list stops stepping left past its length (12 items 100 wide), and items get the caller's table;
		// a prefab scaled 2 lays its items 200 apart.
		ListController h = MakeList(ListDirection.Horizontal);
		// Scale 2 doubles the spacing between items.
		h.item.transform.localScale = new Vector3(2, 2, 2);
		h.gameObject.SetActive(true);
		Hashtable data = new Hashtable();
		h.Init(0, data);
		Host.Run(1.5f);
		Transform items = h.transform.Find("Table");
		Assert.Same(data, items.GetChild(0).GetComponent<DataRow>().Data);
		for (int i = 1; i < 12; i++) Assert.Equal(200, items.GetChild(i).localPosition.x - items.GetChild(i - 1).localPosition.x, 3);
		for (int i = 0; i < 6; i++) {
			// Six steps of 410 would reach -2460, but the list is expected to stop at -1230, which
			// is three steps.
			h.MoveUpLeft();
			Host.Run(1f);
		}
		Assert.Equal(-1230, h.transform.localPosition.x, 3);
	}

	/// <summary>
	/// Sends the press, two drag deltas and the release that list items react to.
	/// </summary>
	static void Drag(GameObject item)
	{
		item.SendMessage("OnPress", true);
		item.SendMessage("OnDrag", new Vector2(0, 20));
		item.SendMessage("OnDrag", new Vector2(0, 30));
		item.SendMessage("OnPress", false);
	}

	/// <summary>
	/// One character per child, 1 when activeSelf is true, so "110" means the first two are active.
	/// </summary>
	static string Active(Transform table)
	{
		string r = "";
		for (int i = 0; i < table.childCount; i++) r += table.GetChild(i).gameObject.activeSelf ? "1" : "0";
		return r;
	}

	/// <summary>
	/// Builds an item with a sprite, its Id and Type, and m_Time set through Scenes.Set.
	/// </summary>
	static AnimationListItem AnimItem(string name, int id, AnimationListType type, float time)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UISprite>();
		AnimationListItem item = go.AddComponent<AnimationListItem>();
		item.Id = id;
		item.Type = type;
		Scenes.Set(item, "m_Time", time);
		return item;
	}

	[Fact]
	public void AnimationListPlaysItsItemsStepByStepById()
	{
		// Items are listed out of Id order. Both id 0 items play together, and the id 4 items wait
		// until the slower 1 s Fill item ends.
		AnimationListItem late = AnimItem("Late", 4, AnimationListType.Alpha, 0.5f);
		AnimationListItem quick = AnimItem("Quick", 0, AnimationListType.Alpha, 0.5f);
		AnimationListItem slow = AnimItem("Slow", 0, AnimationListType.Fill, 1f);
		AnimationListItem late2 = AnimItem("Late2", 4, AnimationListType.Alpha, 0.5f);
		AnimationList list = new GameObject("List").AddComponent<AnimationList>();
		Scenes.Set(list, "m_List", new List<AnimationListItem> { late, quick, slow, late2 });
		Host.Step();
		UISprite q = quick.GetComponent<UISprite>(), s = slow.GetComponent<UISprite>(), l = late.GetComponent<UISprite>();
		// Before StartShow every sprite is hidden, at alpha 0 or fill 0.
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { q.alpha, s.fillAmount, l.alpha });

		list.StartShow();
		// At 0.6 s the 0.5 s alpha item is done and the fill is about half. At 1.2 s the fill is
		// done and both id 4 items have begun at the same alpha, and by 1.7 s they are fully
		// shown.
		Host.Run(0.6f);
		Assert.Equal(1f, q.alpha);
		Assert.InRange(s.fillAmount, 0.5f, 0.7f);
		Assert.Equal(0f, l.alpha);
		Host.Run(0.6f);
		Assert.Equal(1f, s.fillAmount);
		Assert.InRange(l.alpha, 0.1f, 0.5f);
		Assert.Equal(l.alpha, late2.GetComponent<UISprite>().alpha);
		Host.Run(0.5f);
		Assert.Equal(1f, l.alpha);
	}

	[Fact]
	public void LTBezierGivesPointsEvenlySpacedAlongTheCurve()
	{
		Vector3 a = new Vector3(0, 0, 0), d = new Vector3(10, 0, 0);
		LTBezier curve = new LTBezier(a, new Vector3(0, 1, 0), new Vector3(2, 12, 0), d, 0.01f);
		Vector3 p = curve.point(0);
		Assert.True((p - a).magnitude < 1e-3f);
		// Each tenth of the parameter should cover about a tenth of the curve length, to one
		// decimal place, even with such uneven control points.
		for (int i = 1; i <= 10; i++) {
			Vector3 n = curve.point(i / 10f);
			Assert.Equal(curve.length / 10, (n - p).magnitude, 1);
			p = n;
		}
		Assert.True((p - d).magnitude < 1e-3f);
	}

	[Fact]
	public void TextureCacheManagerLoadsASpriteOnceAndServesItFromTheCache()
	{
		string saved = Host.ResourcesPath;
		// Resources points at a folder under persistent data and is restored in finally.
		Host.ResourcesPath = Path.Combine(Application.persistentDataPath, "Resources");
		try {
			string file = Png(Path.Combine(Host.ResourcesPath, "Pics"), "p.png", 4);
			TextureCacheManager cache = new GameObject("Cache").AddComponent<TextureCacheManager>();
			Host.Step();
			Sprite first = cache.GetSprite("Pics/p");
			Assert.Equal(4, first.texture.width);
			// The file is deleted before the second call, which shows the sprite is served from
			// the cache.
			File.Delete(file);
			Assert.Same(first, cache.GetSprite("Pics/p"));
		} finally {
			Host.ResourcesPath = saved;
		}
	}

	[Fact]
	public void GridTouchController3DTapsAndDragsReachThePuzzle()
	{
		PlayStage(1);
		GameObject camObj = Find("GameCamera");
		// Swaps the camera's 2D touch controller for the 3D one, gives it the camera, and adds
		// BoxColliders because 3D raycasts only hit 3D colliders.
		UnityEngine.Object.Destroy(camObj.GetComponent<GridTouchController2D>());
		Scenes.Set(camObj.AddComponent<GridTouchController>(), "cam", camObj.GetComponent<Camera>());
		foreach (CellItem c in Find("Cells").GetComponentsInChildren<CellItem>()) c.gameObject.AddComponent<BoxCollider>();
		Host.Step();
		// Stage 1 starts with Cell0 hatched and Cell3 still an egg. A drag from Cell0 selects it,
		// and within a second the score changes.
		Assert.True(Get<CellItem>("Cell3").IsEggBreak == false && Get<CellItem>("Cell0").IsEggBreak);
		Assert.Equal("0", Get<UILabel>("PlayerScore").text);

		GameHost.Drag("Cell0", "Cell3");
		Assert.NotNull(Find("Cell0/SelectFrame"));
		Host.Run(1f);
		Assert.NotEqual("0", Get<UILabel>("PlayerScore").text);
	}

	[Fact]
	public void SoundManagerPlaysPausesResumesStopsAndSavesItsSettings()
	{
		// Both settings start on, and asking again for the title track while it plays does not
		// replay it.
		PlayerPrefsData.SetUseBGM(true);
		PlayerPrefsData.SetUseSE(true);
		SoundManager sm = SoundManager.Instance;
		Assert.Same(sm, Get<SoundManager>("SoundManager"));
		sm.SE(SoundName.SE_SELECT);
		sm.BGM(SoundName.BGM_TOP, false);
		Host.Run(0.1f);
		sm.BGM(SoundName.BGM_TOP, false);
		Assert.Equal(new[] { "select", "bgm_top" }, Host.Played);

		// While paused, both the BGM request and the resume after stop start the title track
		// again, adding two entries.
		sm.PauseBGM();
		sm.BGM(SoundName.BGM_TOP, false);
		sm.StopBGM();
		sm.ResumeBGM();
		Assert.Equal(new[] { "select", "bgm_top", "bgm_top", "bgm_top" }, Host.Played);

		// After Mute(false) neither the effect nor the game track is heard. Turning music back on
		// then starts the game track.
		sm.Mute(false);
		sm.SE(SoundName.SE_SELECT);
		sm.BGM(SoundName.BGM_GAME, true);
		Host.Run(0.1f);
		Assert.Equal(4, Host.Played.Count);
		sm.SetUseBGM(true);
		Host.Run(0.1f);
		Assert.Equal("bgm_game", Host.Played[4]);

		// Host.Reset acts as a restart on the same data path. The saved strings show music on and
		// effects off, and the new SoundManager reads them.
		Host.Reset();
		Host.PersistentDataPath = Application.persistentDataPath;
		Assert.Equal("True/False", PlayerPrefs.GetString(StorageKey.USE_BGM) + "/" + PlayerPrefs.GetString(StorageKey.USE_SE));
		Assert.True(SoundManager.Instance.IsUseBGM && !SoundManager.Instance.IsUseSE);
	}
}
