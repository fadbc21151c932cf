/*
 * Lets the depth ordering treat a line renderer like other sorted objects, by reading and writing
 * its LineRenderer's sortingOrder.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineRendererSort : MonoBehaviour, ObjectSort
{
    LineRenderer lr;

    public int GetSortingLayer()
    {
        return lr.sortingOrder;
    }

    public void SetSortingLayer(int layer)
    {
        lr.sortingOrder = layer;
    }

    private void Awake()
    {
        lr = gameObject.GetComponent<LineRenderer>();
    }
}
