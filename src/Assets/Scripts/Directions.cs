/// <summary>
/// Horizontal direction stored as -1, 1 or 0 so it can be multiplied into speeds; the helper swaps
/// Left and Right and maps anything else to None.
/// </summary>
public enum Direction
{
		Left = -1,
		Right = 1,
		None = 0
}

public static class Directions
{
		public static Direction GetOppositeDirection (Direction direction)
		{
				if (direction == Direction.Left) {
						return Direction.Right;
				} else if (direction == Direction.Right) {
						return Direction.Left;
				} else {
						return Direction.None;
				}
		}
}
