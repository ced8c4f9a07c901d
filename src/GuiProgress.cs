using UnityEngine;

/// <summary>
/// A 3D progress bar in the same space as its parent's objects (the parent's parent): a back
/// plane of width by height, and a fore bar on it whose length follows the percent from the
/// back's +x edge. It shows once a progress is set to be seen.
/// </summary>
public class GuiProgress
{
	GameObject m_back;
	GameObject m_fore;
	
	Color m_back_color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
	Color m_fore_color = new Color(0.3f, 0.7f, 1.0f, 1.0f);
	float m_alpha = 1.0f;
	bool m_visible = false;
	
	public GuiProgress(GameObject parent, string name, Vector3 position, float width, float height)
	{
		m_back = GameObject.CreatePrimitive(PrimitiveType.Plane);
		m_back.name = name;
		m_back.transform.parent = parent.transform.parent;
		m_back.transform.localEulerAngles = parent.transform.localEulerAngles;
		m_back.transform.localPosition = position;
		// A plane is 10 units across at scale 1.
		m_back.transform.localScale = new Vector3(width / 10.0f, 1.0f, height / 10.0f);
		m_back.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/Default"));
		
		m_fore = GameObject.CreatePrimitive(PrimitiveType.Plane);
		m_fore.name = name + "Fore";
		m_fore.layer = LayerMask.NameToLayer("Ignore Raycast");
		m_fore.transform.parent = m_back.transform;
		m_fore.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/Default"));
		SetProgress(0, false);
	}
	
	public GameObject GetGameObject()
	{
		return m_back;
	}
	
	public void SetProgress(int percent)
	{
		SetProgress(percent, true);
	}
	
	/// <summary>
	/// The bar shows only while visible is true.
	/// </summary>
	public void SetProgress(int percent, bool visible)
	{
		float p = System.Math.Max(0, System.Math.Min(percent, 100)) / 100.0f;
		m_fore.transform.localScale = new Vector3(p, 1.0f, 1.0f);
		m_fore.transform.localPosition = new Vector3(5.0f * (1.0f - p), 0.01f, 0.0f);
		m_visible = visible;
		UpdateColors();
	}
	
	public void SetAlpha(float alpha)
	{
		m_alpha = alpha;
		UpdateColors();
	}
	
	public void SetBackColor(Color color)
	{
		m_back_color = color;
		UpdateColors();
	}
	
	public void SetForeColor(Color color)
	{
		m_fore_color = color;
		UpdateColors();
	}
	
	public void Move(Vector3 offset)
	{
		m_back.transform.localPosition = m_back.transform.localPosition + offset;
	}
	
	public void Destroy()
	{
		Object.Destroy(m_back);
	}
	
	void UpdateColors()
	{
		float alpha = m_visible ? m_alpha : 0.0f;
		Color back = m_back_color;
		back.a *= alpha;
		m_back.GetComponent<Renderer>().material.color = back;
		Color fore = m_fore_color;
		fore.a *= alpha;
		m_fore.GetComponent<Renderer>().material.color = fore;
	}
}
