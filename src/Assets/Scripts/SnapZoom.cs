using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Snaps a horizontal ScrollRect to the item nearest center after each drag and lifts items near
/// center.
/// </summary>
public class SnapZoom : MonoBehaviour
{
    public RectTransform holderRect; // Reference to the Holder RectTransform.
    public Transform center; // Reference to the center Transform
    public ScrollRect scrollRect; // Reference to the Scroll Rect
    public GridLayoutGroup gridLayout;

    private InventoryUiItem[] items; // Array to store the ItemHolders
    private float difference; // Variable to store distance between the Center and Item
    private float scale;
    private float pos; // Just the y position of ItemHolders
    private int total; // Total number of ItemHolders
    private bool snapping; // Bool to indicate if the ScrollRect is snapping
    private Vector2 targetPos; // Vector2 to store the position to Lerp towards
    private float counter; // Counter used in the Lerp
    private bool mouseButtonWasUp; // Was the Mouse Button released last frame

    /// <summary>
    /// Initializes the snapping system
    /// </summary>
    public void Init(InventoryUiItem[] items, int lastUsedItemIndex)
    {
        snapping = false;
        mouseButtonWasUp = false;

        total = items.Length; // Set the total from the length of the array
        // Stores the caller's array, not a copy; it needs one item or more before the first
        // release, since the snap reads items[0].
        this.items = items; // Copy the array in to the local array

        scrollRect.content.anchoredPosition = VECTOR.NewVector(GetContentXPosition(lastUsedItemIndex),
                                                              scrollRect.content.anchoredPosition.y);

    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0)) // Check for mouse down
        {
            snapping = false; // Stop snapping
            mouseButtonWasUp = false;
        }
        else if (Input.GetMouseButtonUp(0)) // Check for mouse up
        {
            mouseButtonWasUp = true;
        }
        else if (!snapping && mouseButtonWasUp) // Check for snapping
        {
            // Reached only on frames after the release; clearing the flag makes one release start
            // one snap.
            if (Mathf.Abs(scrollRect.velocity.x) < 5f) // A bit of fault tolerance so it doesnt go too fast
            {
                snapping = true;
                mouseButtonWasUp = false;
                counter = 0.0f; // Reset counter
                int _closestChild = 0; // Store the closest child
                float distance = Mathf.Abs(center.position.x - items[0].transform.position.x); // Record the first Item distance
                float newDistance = 0f; // Store new distances in this variable

                for (int i = 0; i < total; i++) // Go through the child holders
                {
                    newDistance = Mathf.Abs(center.position.x - items[i].transform.position.x); // Set New distance to current child
                    if (newDistance < distance) // If the New distance is less than the old 
                    {
                        distance = newDistance; // Set New distance as distance
                        _closestChild = i; // Set new closest child
                    }
                }
                targetPos.x = GetContentXPosition(_closestChild);
                targetPos.y = scrollRect.content.anchoredPosition.y; // Set y to the content y, we dont want to move it.   
            }
        }

        if (snapping) // If snapping
        {
            counter += Time.deltaTime; // increment Counter
            // t is elapsed seconds while lerping from the current position; after one second it
            // stops where it is.
            if (counter < 1.0f) // While lower than 1.0
            {
                // Lerp content anchoredPosition
                scrollRect.content.anchoredPosition = Vector2.Lerp(scrollRect.content.anchoredPosition, targetPos, counter);

                // Also Lerp the scrollRect velocity to prevent conflict (jiggling)        
                scrollRect.velocity = new Vector2(1.0f - counter, 0f);
            }
            else
            {
                snapping = false; // Stop snapping when we get to 1.0   
                counter = 0.0f; // Reset counter  
            }
        }
    }

    // This function is hooked up to the On Value Changed event of the ScrollRect  
    public void OnScrollRectValueChange()
    {
        for (int i = 0; i < total; i++) // Go through Items
        {
            difference = Mathf.Abs(center.position.x - items[i].transform.position.x);

            // Lift is 35 - 50 * difference: 35 at center, 20 at 0.3. Exactly 0.5 matches neither
            // branch and keeps its last lift.
            if (difference < 0.5f)
            {
                pos = 35f - (difference * 50);
                items[i].parentRect.anchoredPosition = new Vector3(0f, pos); // Position Items
            }
            else if (difference > 0.5f)
            {
                items[i].parentRect.anchoredPosition = VECTOR.V2_0;
            }
        }
    }

    float GetContentXPosition(int _cellIndex)
    {
        float itemWidth = 0;

        float width = scrollRect.content.rect.width;


        itemWidth = _cellIndex * gridLayout.cellSize.x;

        float _correction = (gridLayout.cellSize.x / 2);

        // Width 1000, padding 10+10, cell 200, spacing 20 gives ceil(980/220) = 5.
        float itemsInOnePage = Mathf.Ceil((width - (gridLayout.padding.left + gridLayout.padding.right)) / (gridLayout.cellSize.x + gridLayout.spacing.x));

        float addedSpace = gridLayout.spacing.x * _cellIndex;

        // Past one page every index gives the same position, as no term depends on it; a negative
        // index gives the same as index 0.
        if (_cellIndex > itemsInOnePage)
        {
            itemWidth = width;
            _correction = -(gridLayout.cellSize.x / 2);
        }
        else if (_cellIndex < 0)
        {
            itemWidth = 0;
            addedSpace = 0;
        }

        if (_cellIndex >= itemsInOnePage)
        {
            addedSpace = gridLayout.spacing.x * (itemsInOnePage - 2);
        }

        // With the numbers above, index 2 gives 500 - 400 - 100 - 10 - 40 = -50.
        return (width / 2) - (itemWidth) - _correction - gridLayout.padding.left - addedSpace;
    }
}
