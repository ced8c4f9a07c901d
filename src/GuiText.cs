using UnityEngine;

/// <summary>
/// A 3D text label in the same space as its site's objects (the site's parent), lying on the
/// site's plane. A line of the font is 0.6 of height high.
/// </summary>
public class GuiText
{
	const int FONT_SIZE = 20;
	
	GameObject m_object;
	TextMesh m_text_mesh;
	
	public GuiText(GameObject site, string name, Vector3 position, float width, float height)
	{
		m_object = new GameObject(name);
		m_object.transform.parent = site.transform.parent;
		m_object.transform.localPosition = position;
		m_object.transform.localEulerAngles = site.transform.localEulerAngles + new Vector3(90, 180, 0);
		float scale = height * 0.3f;
		m_object.transform.localScale = new Vector3(scale, scale, scale);
		m_text_mesh = m_object.AddComponent<TextMesh>();
		m_text_mesh.anchor = TextAnchor.MiddleCenter;
		m_text_mesh.alignment = TextAlignment.Center;
		m_text_mesh.fontSize = FONT_SIZE;
	}
	
	public TextMesh GetTextMesh()
	{
		return m_text_mesh;
	}
	
	public GameObject GetGameObject()
	{
		return m_object;
	}
	
	public void SetText(string text)
	{
		m_text_mesh.text = text;
	}
	
	public void SetColor(Color color)
	{
		m_text_mesh.color = color;
	}
	
	public void Move(Vector3 offset)
	{
		m_object.transform.localPosition = m_object.transform.localPosition + offset;
	}
	
	public void Destroy()
	{
		Object.Destroy(m_object);
	}
}
