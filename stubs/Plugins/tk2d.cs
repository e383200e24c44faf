// Stand-in for the 2D Toolkit plug-in (tk2d): only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour, IScreenText {
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int textureGradient;
	string shown = "";

	void Awake() { if (!GetComponent<Renderer>()) gameObject.AddComponent<MeshRenderer>(); }

	/// <summary>
	/// Commit only makes the current text the one that ScreenText reports. The 2D Toolkit class
	/// rebuilds the text mesh here, but this stub builds no mesh, so color and scale have no
	/// effect.
	/// </summary>
	public void Commit() { shown = text; }

	public string ScreenText { get { return renderer.enabled ? shown : null; } }
}

public class tk2dBaseSprite : MonoBehaviour {
	public enum Anchor { MiddleCenter }
	// One sprite collection for the whole game: a name keeps the id it first got.
	static readonly List<string> spriteNames = new List<string>();
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;

	void Awake() { if (!GetComponent<Renderer>()) gameObject.AddComponent<MeshRenderer>(); }

	public int GetSpriteIdByName(string name) {
		int id = spriteNames.IndexOf(name);
		if (id < 0) { id = spriteNames.Count; spriteNames.Add(name); }
		return id;
	}
}

public class tk2dSprite : tk2dBaseSprite {}
public class tk2dSlicedSprite : tk2dBaseSprite {}
public class tk2dSpriteCollectionSize {}

public class tk2dSpriteFromTexture : MonoBehaviour {
	public Texture texture;
	public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();
	public tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.MiddleCenter;

	public void Create(tk2dSpriteCollectionSize size, Texture texture, tk2dBaseSprite.Anchor anchor) {
		spriteCollectionSize = size;
		this.texture = texture;
		this.anchor = anchor;
		if (!GetComponent<tk2dBaseSprite>()) gameObject.AddComponent<tk2dSprite>();
	}
}

public class tk2dUITextInput : MonoBehaviour {
	public tk2dTextMesh inputLabel, emptyDisplayLabel;
	public string emptyDisplayText = "";
	public int maxCharacterLength = 30;
	string text = "";
	bool isSelected;

	public string Text {
		get { return text; }
		set { text = value.Length > maxCharacterLength ? value.Substring(0, maxCharacterLength) : value; Show(); }
	}

	public void SetFocus() { isSelected = true; Show(); }

	void Start() { Show(); }

	// The typed text goes on inputLabel; while it is empty and unfocused emptyDisplayLabel shows emptyDisplayText instead.
	void Show() {
		inputLabel.text = text;
		inputLabel.Commit();
		bool empty = text.Length == 0 && !isSelected;
		if (emptyDisplayLabel) {
			emptyDisplayLabel.text = emptyDisplayText;
			emptyDisplayLabel.Commit();
			emptyDisplayLabel.gameObject.SetActive(empty);
		}
		inputLabel.gameObject.SetActive(!empty);
	}
}

public class tk2dUIToggleButtonGroup : MonoBehaviour {
	public int SelectedIndex;
}

public class tk2dUIItem : MonoBehaviour {
	public event Action OnRelease;

	public void Release() { if (OnRelease != null) OnRelease(); }
}

public class tk2dUIProgressBar : MonoBehaviour {
	public Transform scalableBar;
	float percent;

	public float Value {
		get { return percent; }
		set {
			percent = Mathf.Clamp01(value);
			if (scalableBar) scalableBar.localScale = new Vector3(percent, scalableBar.localScale.y, scalableBar.localScale.z);
		}
	}
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public GameObject contentContainer;
	public float VisibleAreaLength = 1f;
	float percent, contentLength;

	public float ContentLength { get { return contentLength; } set { contentLength = value; Value = percent; } }

	// Scrolls the content up by the share of its length that does not fit the visible area.
	public float Value {
		get { return percent; }
		set {
			percent = Mathf.Clamp01(value);
			if (!contentContainer) return;
			Vector3 p = contentContainer.transform.localPosition;
			p.y = percent * Mathf.Max(0f, contentLength - VisibleAreaLength);
			contentContainer.transform.localPosition = p;
		}
	}

	public void SetScrollPercentWithoutEvent(float percent) { Value = percent; }
}
