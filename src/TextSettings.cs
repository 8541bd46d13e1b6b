/*
 * Binds a TextMesh and/or TextJustify on the same object to a localized text id and reapplies it
 * on enable and on language change. For Japanese and Chinese, email text uses character size 1,
 * and other languages use 1.2. org_text keeps the localized template that FormatText fills, and
 * oTextID keeps the id from Start for setOriginalTextID. When mSetColor is set, mColor is
 * reapplied every frame.
 */
using UnityEngine;

public class TextSettings : MonoBehaviour
{
	private void Start()
	{
		// OnEnable runs before Start, so the first update uses the alignment set in the inspector.
		// Later updates use Left.
		this.mAlignment = TextAlignment.Left;
		this.oTextID = this.textID;
	}

	private void Update()
	{
		if (this.mSetColor)
		{
			base.renderer.material.color = this.mColor;
		}
	}

	private void OnEnable()
	{
		this.UpdateLanguage();
	}

	public void UpdateLanguage()
	{
		this.textMesh = (TextMesh)base.gameObject.GetComponent(typeof(TextMesh));
		this.textMesh_just = (TextJustify)base.gameObject.GetComponent(typeof(TextJustify));
		if (this.textMesh)
		{
			string text = TextManager.GetStringByID(this.textID);
			// A missing or empty string leaves the current text unchanged.
			if (!string.IsNullOrEmpty(text))
			{
				this.textMesh.text = text;
				this.org_text = this.textMesh.text;
				if (TextManager.getSelectedLanguage() == SystemLanguage.Japanese.ToString())
				{
					this.textMesh.alignment = this.mAlignment;
					if (this.mIsEmailScale)
					{
						this.textMesh.characterSize = 1f;
					}
				}
				else if (TextManager.getSelectedLanguage() == SystemLanguage.Chinese.ToString())
				{
					this.textMesh.alignment = this.mAlignment;
					if (this.mIsEmailScale)
					{
						this.textMesh.characterSize = 1f;
					}
				}
				else
				{
					this.textMesh.alignment = this.mAlignment;
					if (this.mIsEmailScale)
					{
						this.textMesh.characterSize = 1.2f;
					}
				}
			}
		}
		if (this.textMesh_just)
		{
			string text = TextManager.GetStringByID(this.textID);
			if (!string.IsNullOrEmpty(text))
			{
				this.textMesh_just.text = text;
				this.org_text = text;
			}
		}
	}

	public void setNewTextID(string id)
	{
		this.textID = id;
		this.UpdateLanguage();
	}

	public void setOriginalTextID()
	{
		this.textID = this.oTextID;
		this.UpdateLanguage();
	}

	/// <summary>
	/// Formats from the stored template rather than the current text, so repeated calls replace the
	/// value instead of stacking it.
	/// </summary>
	public void FormatText(string par1)
	{
		if (this.textMesh)
		{
			this.textMesh.text = string.Format(this.org_text, par1);
		}
		if (this.textMesh_just)
		{
			this.textMesh_just.text = string.Format(this.org_text, par1);
		}
	}

	public string textID = "Unknown Text ID";

	private TextMesh textMesh;

	private TextJustify textMesh_just;

	public float mScale;

	public bool mIsEmailScale;

	public Color mColor;

	public bool mSetColor;

	public TextAlignment mAlignment;

	public string org_text;

	public string oTextID;
}
