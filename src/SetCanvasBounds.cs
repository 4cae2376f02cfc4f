/*
 * Anchors panel to the rect from GetSafeArea, which here is always the full screen, and reapplies
 * the anchors whenever that rect changes between frames.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
	public RectTransform canvas;
	public RectTransform panel;

	Rect GetSafeArea()
	{
		Rect area;
		float yOffset;
		float xOffset;
		float height;
		float width;
		yOffset = 0;
		xOffset = 0;
		height = Screen.height;
		width = Screen.width;

		area = new Rect(xOffset, yOffset, width, height);

		return area;
	}

	/// <summary>
	/// This starts empty so the first Update always applies the anchors.
	/// </summary>
	Rect lastSafeArea = new Rect(0, 0, 0, 0);

	void Start()
	{
	}

	void ApplySafeArea(Rect area)
	{
		// Convert safe area rectangle from absolute pixels to normalised anchor coordinates
		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;
		// For example, a 1080 by 1920 full-screen rect gives anchors (0, 0) and (1, 1).
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		panel.anchorMin = anchorMin;
		panel.anchorMax = anchorMax;

		lastSafeArea = area;
	}

	void Update()
	{
		Rect safeArea = GetSafeArea();

		if (safeArea != lastSafeArea)
			ApplySafeArea(safeArea);
	}
}
