using System;

/// <summary>
/// Receive filter bits of the chat channels, kept in Proto_PlayerFlg.Channel (channelSetupPanel).
/// </summary>
[Flags]
public enum MiniChannel
{
    system = 1,
    world = 2,
    family = 4,
    nearby = 8,
    team = 16,
}
