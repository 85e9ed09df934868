/// <summary>
/// The kind of a pooled grid item: a bullet or a shape.
/// </summary>
public enum StaticEnemyType
{
	Bullet,
	Triangle,
	Square,
	Pentagon,
	Hexagon
}
