/*
 * Marks a UI location that can hold one equipped item of a given slot type; InventoryManager
 * parents equipped items under its cached transform.
 */
using System;
using UnityEngine;
[System.Serializable]
public class ItemSlot : MonoBehaviour {
    public ItemSlotType ItemSlotType;

    public bool Occupied;
    public Item OccupiedBy;

    public Transform ThisTransform;
    
    void Awake()
    {
        ThisTransform = GetComponent<RectTransform>();

    }
    void Start () {
	
	}
	
	void Update () {
	
	}
}
