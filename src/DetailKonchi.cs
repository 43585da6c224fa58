/*
 * Shows the detail of a clicked collection item. The item's GameObject name is parsed as its id,
 * which selects the head and body textures, a selection marker, the rarity and the name text.
 * Start must run before any click, because it finds the Head and Body textures and loads the
 * detail table.
 */
using UnityEngine;

public class DetailKonchi : MonoBehaviour {

	private UITexture m_HeadSprite;
	private UITexture m_BodySprite;
	
	private GameObject m_CurSelect;
	
    [SerializeField]
    private UILabel _konchiName;

    [SerializeField]
    private UILabel _konchiCm;

    [SerializeField]
    private NumberController _konchiId;

    [SerializeField]
    private RarityController _rarityCtr;

    private KonchiDetailData[] m_DetailData;

	void Start () {
		m_HeadSprite = gameObject.transform.FindChild("Head").GetComponent<UITexture>();
		m_BodySprite = gameObject.transform.FindChild("Body").GetComponent<UITexture>();
		
        m_DetailData = KonchiDetailData.Load();
        
	}

	private void ItemClick(GameObject obj)
	{
        SoundManager.Instance.SE(SoundName.SE_COLLECTION_SELECT);

		int id = int.Parse(obj.name);
		KonchiCollectionData data = PlayerDataManager.GetKonchiById(id);

        _konchiId.StaticSet(id);

		// A part that is not yet available falls back to the 000 texture of that part.
		m_HeadSprite.mainTexture = data.HeadAvaiable ? Resources.Load<Texture2D>("Konchi/Head/" + obj.name) : Resources.Load<Texture2D>("Konchi/Head/000");
		m_BodySprite.mainTexture = data.BodyAvaiable ? Resources.Load<Texture2D>("Konchi/Body/" + obj.name) : Resources.Load<Texture2D>("Konchi/Body/000");

        // The fallback head sits 8 units lower than a real head (80 versus 88).
        if (data.HeadAvaiable)
        {
			m_HeadSprite.gameObject.transform.localPosition = new Vector3(0, 88f, 0);
		}
		else
		{
			m_HeadSprite.gameObject.transform.localPosition = new Vector3(0, 80f, 0);
		}

		// Only one Select marker is shown at a time, so the previous one is hidden before the new
		// one is shown.
		if (m_CurSelect != null)
		{
			m_CurSelect.SetActive(false);
		}

		m_CurSelect = obj.transform.FindChild("Select").gameObject;
		m_CurSelect.SetActive(true);
		
		// Description
		id -= 1;

        // The detail table is zero-based while ids start at 1, so id 5 reads entry 4.
        _rarityCtr.SetRarity(m_DetailData[id].Rarity);

        // Name and text are revealed only when both parts are available; otherwise both show a
        // question mark.
        if (data.HeadAvaiable && data.BodyAvaiable)
		{
			_konchiName.text = m_DetailData[id].JapName;
			_konchiCm.text = m_DetailData[id].JapCm;
		}
		else
		{
			_konchiName.text = "?";
			_konchiCm.text = "?";
		}
	}
}
