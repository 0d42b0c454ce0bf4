/*
 * Computes an orthographic camera's visible world-space bounds from its position, its
 * orthographicSize (half the view height) and its aspect. When a cached field has a value, that
 * value is returned instead.
 */
using UnityEngine;

public static class CameraExtentions
{
	static float? leftEdge;		// Left Scene edge on X axis in game world space
	static float? rightEdge; 
	static float? topEdge;
	static float? bottomEdge;

	static float? width;  // width in game world space
	static float? height;


	public static float LeftEdge(this Camera camera)
	{
		// Example: at x = 0 with size 5 and aspect 1.6, left is -8 and right is 8, so Width is 16
		// and Height is 10.
		return leftEdge ?? camera.transform.position.x - camera.orthographicSize * camera.aspect;
	}


	public static float RightEdge(this Camera camera)
	{
		return rightEdge ?? camera.transform.position.x + camera.orthographicSize * camera.aspect;
	}

	public static float TopEdge(this Camera camera)
	{
		return topEdge ?? camera.transform.position.y + camera.orthographicSize;
	}

	public static float BottomEdge(this Camera camera)
	{
		return bottomEdge ?? camera.transform.position.y - camera.orthographicSize;
	}


	public static float Width(this Camera camera)
	{
		return width ?? (camera.orthographicSize * camera.aspect) * 2f;
	}

	public static float Height(this Camera camera)
	{
		return height ?? (camera.orthographicSize) * 2f;
	}
}
