/*
 * Item overhead UI that uses EntityUIBase behaviour without additions.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItemUI : EntityUIBase
{
    
}
