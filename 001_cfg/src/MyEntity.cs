/*
 * Value type bundling an entity's display data: its kind, name, avatar ID, level, head frame and
 * an untyped objectData payload that readers must cast back. As a struct it is copied on
 * assignment.
 */
using DG.Tweening;
using Framework.Models;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using static FruitHandler;
using Framework;
using Hotfix;
using Framework.MVVM.Bindings;
using TMPro;

public struct MyEntity
{
    public EntityType entityType;
    public string name;
    public uint avatarID;
    public int level;
    public int headFrame;
    public object objectData { get; set; }
    public MyEntity(EntityType entityType, string name, uint avatarID, int level, int headFrame, object objectData)
    {
        this.entityType = entityType;
        this.name = name;
        this.avatarID = avatarID;
        this.objectData = objectData;
        this.level = level;
        this.headFrame = headFrame;
    }
}
