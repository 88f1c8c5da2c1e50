/*
 * Unity asset holding chat commands, each a description paired with a message string, created from
 * the Config/UI menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ChatCommandConfig", menuName = "Config/UI/ChatCommandConfig")]
public class ChatCommandConfig : ScriptableObject
{
    public List<ChatCommand> commands;
}

[Serializable]
public class ChatCommand
{
    public string desc;
    public string message;
}
