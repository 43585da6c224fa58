/*
 * Builds the support item buttons from saved item data, then spends one item per click and starts
 * its effect. Start creates one button per item, named by its index, with quantity digits, a frame
 * and sprites picked by item type, and attaches the matching behaviour component. ItemClick parses
 * the name back to the index, decrements the quantity and calls ActiveSupportItem.
 * ActiveSupportItem flashes, animates and refreshes the button, then activates the behaviour.
 * Active effects are tracked as flags in a shared bit mask, and GameEnd writes the quantities
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SupportItemController : MonoBehaviour
{

    [SerializeField]
    private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_Grid;

	private SupportItemCode m_CurrentActiveItem;

	private List<PlayerSupportItemData> m_ItemData;
	private SupportItem[] m_ItemObj;

	/// <summary>
	/// Digit colour used when a quantity reaches zero.
	/// </summary>
	private Color m_InactiveNumberColor = new Color32(4, 156, 228, 255);

	/// <summary>
	/// The first instance to run Start becomes the shared one; GameEnd depends on it.
	/// </summary>
	private static SupportItemController m_Instance;
    public static SupportItemController Instance
    {
        get
        {
            return m_Instance;
        }
    }

    private void Start()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        
        m_CurrentActiveItem = SupportItemCode.None;

		m_ItemData = PlayerDataManager.LoadSupportItemData();
		m_ItemObj = new SupportItem[m_ItemData.Count];

        // Five buttons are built, and the data is indexed by the same i, so the data must hold at
        // least five entries.
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = (GameObject)Instantiate(m_ItemPrefab);

			obj.name = i.ToString();
            obj.transform.parent = m_Grid.transform;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);

            SetQuantity(obj, m_ItemData[i].Quantity); // Quantity 表示

            // Active 表示
            if (m_ItemData[i].Quantity > 0)
            {
                SetActiveFrame(obj);
            }

            UISprite spr_bg = obj.transform.Find("Background").GetComponent<UISprite>();
            // The type's numeric value follows a 0: a value of 3 gives si_item_off_03.
            spr_bg.spriteName = "si_item_off_0" + (int)m_ItemData[i].Type;
            spr_bg.MakePixelPerfect();

            UISprite spr_on = obj.transform.Find("OnEffect").GetComponent<UISprite>();
            spr_on.spriteName = "si_item_0" + (int)m_ItemData[i].Type;
            spr_on.MakePixelPerfect();


			UIButtonMessage message = obj.GetComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "ItemClick";

            switch (m_ItemData[i].Type)
            {
                case SupportItemCode.Fan:
                    m_ItemObj[i] = obj.AddComponent<Fan>();
                    break;
                case SupportItemCode.Hammer:
                    m_ItemObj[i] = obj.AddComponent<Hammer>();
                    break;
                case SupportItemCode.StopWatch:
                    m_ItemObj[i] = obj.AddComponent<StopWatch>();
                    break;
                case SupportItemCode.Candy:
                    m_ItemObj[i] = obj.AddComponent<Candy>();
                    break;
                case SupportItemCode.Bomber:
                    m_ItemObj[i] = obj.AddComponent<Bomber>();
                    break;
            }

            m_ItemObj[i].Id = i;
        }

        m_Grid.GetComponent<UIGrid>().Reposition();
    }

	private void ActiveSupportItem(int index)
	{
        EffectController.Instance.StartFlash();

		GameObject obj = m_Grid.transform.GetChild(index).gameObject;
		GameObject effectObj = obj.transform.FindChild("OnEffect").gameObject;


		// The OnEffect sprite is shown full and at double size, then shrinks to normal over 0.3
		// seconds.
		effectObj.GetComponent<UISprite>().fillAmount = 1f;
		effectObj.transform.localScale = new Vector3(2f, 2f, 2f);
        LeanTween.scale(effectObj, Vector3.one, 0.3f);

		SetQuantity(obj, m_ItemData[index].Quantity);

		// Inactive 表示
		if (m_ItemData[index].Quantity == 0)
		{
			SetInActiveFrame(obj);
		}

		m_ItemObj[index].Active();
	}

    private void ItemClick(GameObject obj)
    {
		int id = int.Parse(obj.name);

        // A click on an item whose effect is still active is ignored and spends nothing.
        if (m_ItemObj[id].IsActive)
        {
            return;
        }

		// The quantity is decremented first. At 1 it becomes 0 and the item activates; at 0 it
		// would become -1, so it is reset to 0 and nothing activates.
		m_ItemData[id].Quantity--;
	
		if (m_ItemData[id].Quantity >= 0)
		{
			ActiveSupportItem(id);
		}
		else
		{
			m_ItemData[id].Quantity = 0;
		}

    }
        
	private void Save()
	{
		PlayerDataManager.SaveSupportItemData(m_ItemData);
	}

	private void SetQuantity(GameObject obj, int quantity)
	{
		// A quantity of -1 skips the quantity display entirely.
		if (quantity == -1)
		{
			return;
		}

		UISprite q = obj.transform.FindChild("Quantity").GetComponent<UISprite>();
        // The sprite is named num_ plus the whole quantity, so each quantity needs its own sprite.
        q.spriteName = "num_" + quantity.ToString();
		q.MakePixelPerfect();

		q.gameObject.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);


		if (quantity == 0)
		{
			q.color = m_InactiveNumberColor;
		}
	}

	private void SetActiveFrame(GameObject obj)
	{
		UISprite s = obj.transform.FindChild("Active").GetComponent<UISprite>();
		s.spriteName = "SupportItemOn";
	}

	private void SetInActiveFrame(GameObject obj)
	{
		UISprite s = obj.transform.FindChild("Active").GetComponent<UISprite>();
		s.spriteName = "SupportItemOff";
	}

	/// <summary>
	/// A static entry point that saves the quantities through the shared instance; Start must have
	/// run first.
	/// </summary>
	public static void GameEnd()
	{
		m_Instance.Save();
	}

    public bool CheckActive(SupportItemCode code)
    {
        // Flags combine: with Fan and Hammer both added, CheckActive(Fan) holds until Fan is
        // removed.
        return (m_CurrentActiveItem & code) == code;
    }

    public void AddActive(SupportItemCode code)
    {
        m_CurrentActiveItem |= code;
    }

    public void RemoveActive(SupportItemCode code)
    {
        // XOR clears a flag that AddActive has set.
        m_CurrentActiveItem ^= code;
    }

}
