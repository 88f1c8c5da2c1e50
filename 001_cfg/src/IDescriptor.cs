/*
 * Gives a description text and a Unity Color to show it in.
 */
using UnityEngine;

public interface IDescriptor
{
    string GetDescription();
    Color GetDescriptionColor();
}
