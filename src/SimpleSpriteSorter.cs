/*
 * Sets one sprite's sorting order from the data asset once, on Awake, and never updates it.
 */
using UnityEngine;

public class SimpleSpriteSorter : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer sr;
    [SerializeField]
    private SpriteSorterData data;

    private void Awake()
    {
        sr.sortingOrder = data.GetOrder(transform);
    }
}
