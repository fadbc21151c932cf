/// <summary>
/// Draw-order access that GameController uses to depth-sort every object in the level.
/// </summary>
public interface ObjectSort
{
    int GetSortingLayer();

    void SetSortingLayer(int layer);
}
