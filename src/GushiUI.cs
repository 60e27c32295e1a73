/// <summary>
/// Lazily created singleton whose Open asks PanelManager to build its panel. When that panel wakes,
/// a click on the "bg" child closes it, and the description label is filled with language entry
/// 1999.
/// </summary>
public class GushiUI : UILogicBase
{
	private static GushiUI _instance;

	public static GushiUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GushiUI();
			}
			return _instance;
		}
	}

	public void Open()
	{
		PanelManager.Instance.CreatePanel(EUILogicType.GushiUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
		
		mono.AddClick(transform.Find ("bg").gameObject, delegate(UnityEngine.GameObject obj) {
			CloseUI();
		});
	
		transform.Find ("info/ScrollView/desc").gameObject.GetComponent<UILabel> ().text = Language.GetLanguage(1999);
    }
}
