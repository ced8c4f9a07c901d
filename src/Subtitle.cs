using UnityEngine;

public class subtitle_item
{
}

public class visible_list
{
}

public class subtitle_stream
{
	subtitle_item[] m_items;	
}

public class Subtitle : MonoBehaviour {
	
	subtitle_stream[] m_streams;
	subtitle_item m_current_stream;
	visible_list m_list;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {		
	}	
}
