// Stand-ins for the NGUI widgets this project calls. No atlas or renderer here: each keeps its
// visible state and shows it in ToString().
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";

	public override string ToString() {
		return "UILabel \"" + text + "\"";
	}
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
	public Color color = Color.white;

	public void MakePixelPerfect() {
		// No atlas here: the size is kept.
	}

	public override string ToString() {
		return "UISprite \"" + spriteName + "\"";
	}
}

public class UITexture : MonoBehaviour {
	public float alpha = 1f;

	public override string ToString() {
		return "UITexture alpha=" + alpha.ToString("0.##");
	}
}

public class UICamera : MonoBehaviour {
	public int eventReceiverMask = -1;

	public override string ToString() {
		return "UICamera mask=" + eventReceiverMask;
	}
}

public class UICenterOnChild : MonoBehaviour {
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	private GameObject centered;

	public void CenterOn(Transform target) {
		centered = target.gameObject;
		if(onCenter != null) {
			onCenter(centered);
		}
	}

	public override string ToString() {
		return "UICenterOnChild on=" + (centered ? centered.name : "-");
	}
}

public class UIGrid : MonoBehaviour {
	private const float cellHeight = 100f;

	/// <summary>
	/// Lays the children out in a column.
	/// </summary>
	public void Reposition() {
		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
		}
	}
}

public class UIListItem {
	public GameObject Target;
}

public class UIDraggablePanel2 : MonoBehaviour {
	public delegate void InitCallback(UIListItem item, int index);

	public GameObject itemPrefab;
	public UIGrid Grid;

	/// <summary>
	/// Makes count copies of itemPrefab under Grid, named item0, item1 and so on, hands each to
	/// the callback, then lays them out.
	/// </summary>
	public void Init(int count, InitCallback callback) {
		for(int i = 0; i < count; i++) {
			UIListItem item = new UIListItem();
			item.Target = Instantiate(itemPrefab) as GameObject;
			item.Target.name = "item" + i;
			item.Target.transform.parent = Grid.transform;
			callback(item, i);
		}
		Grid.Reposition();
	}

	public void RemoveAll() {
		while(Grid.transform.childCount > 0) {
			Destroy(Grid.transform.GetChild(0).gameObject);
		}
	}

	public void ResetPosition() {
		// No scrolling here: the list always starts at its top.
	}
}
