using UnityEngine;

/// <summary>
/// A sprite wrapper with camera-edge tests and helpers that place one renderer flush against
/// another.
/// </summary>
public class RendererObject : MonoBehaviour
{
    public bool active;
    public int index;
    public Camera mainCam;
    public SpriteRenderer spriteRenderer;
    protected Bounds bounds;
    private bool init;

    public virtual void Awake()
    {
        // Bounds are cached once. The SetPositionTo methods use these cached extents, while the
        // camera tests read live bounds.
        if (init) return;

        init = true;
        bounds = spriteRenderer.bounds;
        mainCam = Camera.main;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset. It fills in the
    /// references.
    /// </summary>
    private void Reset()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        bounds = spriteRenderer.bounds;
        mainCam = Camera.main;
    }

    /// <summary>
    /// x axis
    /// </summary>
    /// <returns>Whether to renderer right position is less than the left position of camera</returns>
    public bool IsRendererRightLessThanCameraLeft()
    {
        // orthographicSize is half the view height, and multiplying by aspect gives half the
        // width. For example, size 5 at aspect 0.5625 gives 2.8125.
        return spriteRenderer.transform.position.x + spriteRenderer.bounds.extents.x <
            mainCam.transform.position.x - (mainCam.orthographicSize * mainCam.aspect);
    }

    /// <summary>
    /// y axis
    /// </summary>
    /// <returns>Whether to renderer top position is less than the top position of camera</returns>
    public bool IsRendererTopLessThanCameraTop()
    {
        return spriteRenderer.transform.position.y + spriteRenderer.bounds.extents.y <
           mainCam.transform.position.y + mainCam.orthographicSize;
    }

    /// <summary>
    /// y axis
    /// </summary>
    /// <returns>Whether to renderer top position is less than the bottom position of camera</returns>
    public bool IsRendererTopLessThanCameraBottom()
    {
        return spriteRenderer.transform.position.y + spriteRenderer.bounds.extents.y <
              mainCam.transform.position.y - mainCam.orthographicSize;
    }

    /// <summary>
    /// y axis
    /// </summary>
    /// <returns>Whether to renderer bottom position is less than the top position of camera</returns>
    public bool IsRendererBottomLessThanCameraTop()
    {
        return spriteRenderer.transform.position.y - spriteRenderer.bounds.extents.y <
            mainCam.transform.position.y + mainCam.orthographicSize;
    }

    /// <summary>
    /// x axis
    /// </summary>
    /// <returns>Whether to renderer right position is less than the right position of camera</returns>
    public bool IsRendererRightLessThanCameraRight()
    {
        return spriteRenderer.transform.position.x + spriteRenderer.bounds.extents.x <
              mainCam.transform.position.x + (mainCam.orthographicSize * mainCam.aspect);
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    /// <summary>
    /// Gets background postion about the background relation.
    /// </summary>
    /// <param name="relative"></param>
    /// <param name="xOffset"></param>
    /// <param name="yOffset"></param>
    public void SetPositionToRight(RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // Left edge meets the relative object's right edge plus xOffset, and top edges line up.
        // For example, relative x = 0 with extent 2 and own extent 3 gives x = 5.
        Vector3 position = new Vector3(
            relative.transform.position.x + relative.bounds.extents.x + xOffset + bounds.extents.x,
            relative.transform.position.y + (relative.bounds.extents.y - bounds.extents.y) + yOffset,
            0);

        transform.position = position;
    }

    /// <summary>
    /// It is important that more than one background is used.
    /// Background is recycled objects and the object may be one , two or three depending on the background height and camera's positions.
    /// </summary>
    /// <param name="base"></param>
    /// <param name="relative"></param>
    /// <param name="xOffset"></param>
    /// <param name="yOffset"></param>
    public void SetPositionToRight(RendererObject @base, RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // Bottom edges line up with the base object rather than with the relative one.
        Vector3 position = new Vector3(
         relative.transform.position.x + relative.bounds.extents.x + xOffset + bounds.extents.x,
         @base.transform.position.y - (@base.bounds.extents.y - bounds.extents.y) + yOffset,
         0);

        transform.position = position;
    }

    /// <summary>
    /// Blocks are created from top to bottom and positioning is from nearby background depends upon settings and offset.
    /// Getting from base background block and setting new position to one next background renderer object.
    /// </summary>
    /// <param name="relative"></param>
    /// <param name="xOffset"></param>
    /// <param name="yOffset"></param>
    public void SetPositionToTop(RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // Stacks directly above. For example, relative y = 0 with extents 2 and 3 gives y = 5.
        Vector3 position = new Vector3(
            relative.transform.position.x + xOffset,
            relative.transform.position.y + Mathf.Abs(relative.bounds.extents.y + bounds.extents.y) + yOffset,
            0);

        transform.position = position;
    }

    /// <summary>
    /// Blocks are created from bottom to top and positioning is from nearby background depends upon settings and offset.
    /// Getting from base background block and setting new position to one next background renderer object.
    /// </summary>
    /// <param name="relative"></param>
    /// <param name="xOffset"></param>
    /// <param name="yOffset"></param>
    public void SetPositionToBottom(RendererObject relative, float xOffset = 0, float yOffset = 0)
    {
        // yOffset is subtracted as well, so a positive value widens the gap downward.
        Vector3 position = new Vector3(
            relative.transform.position.x + xOffset,
            relative.transform.position.y - (Mathf.Abs(relative.bounds.extents.y + bounds.extents.y) + yOffset),
            0);

        transform.position = position;
    }

    public virtual void SetActive(bool value)
    {
        // active mirrors the object's state only when it is changed through this method.
        active = value;
        gameObject.SetActive(value);
    }

    public void SetParent(RendererObject target)
    {
        // The one-argument SetParent keeps the world position, so local coordinates change
        // instead.
        this.transform.SetParent(target.transform);
    }

    public void SetParent(Transform target)
    {
        this.transform.SetParent(target);
    }

    public void SetLayer(int layer)
    {
        gameObject.layer = layer;
    }

    public bool CompareLayer(int layer)
    {
        return gameObject.layer == layer ? true : false;
    }
}
