/*
 * Sorts the detailed story-tree node types into a few broad kinds, so callers can treat all get
 * nodes, all set nodes and so on alike through one extension call on MindTreeNodeType. The
 * MindTreeNode class declared here has no members.
 */
using System;
using UnityEngine;
using NetPacket;

public enum MindTreeNodeBaseType {
    Object,
    Interact,
    EnterOrLevelMod,
    InteractMod,
    Get,
    Set,
    SetWithCondition,
    Condition,
}

public static class MindTreeNodeTypeExtend
{
    /// <summary>
    /// Maps each node type to its kind by grouping cases. modEnter and modLeave form their own
    /// kind. setBattle and setTalk are set nodes but are kept apart as SetWithCondition.
    /// </summary>
    public static MindTreeNodeBaseType GetBaseType(this MindTreeNodeType ty)
    {
        switch(ty)
        {
        case MindTreeNodeType.npc:
        case MindTreeNodeType.map:
            return MindTreeNodeBaseType.Object;
        case MindTreeNodeType.modTalk:
        case MindTreeNodeType.modFight:
        case MindTreeNodeType.modBattle:
        case MindTreeNodeType.modSearch:
        case MindTreeNodeType.modShop:
        case MindTreeNodeType.modObtain:
        case MindTreeNodeType.modTeach:
        case MindTreeNodeType.modResMap:
        case MindTreeNodeType.modPVPResMap:
        case MindTreeNodeType.modSpellLearn:
            return MindTreeNodeBaseType.InteractMod;
        case MindTreeNodeType.modEnter:
        case MindTreeNodeType.modLeave:
            return MindTreeNodeBaseType.EnterOrLevelMod;
        case MindTreeNodeType.getLevel:
        case MindTreeNodeType.getItem:
        case MindTreeNodeType.getSpell:
        case MindTreeNodeType.getSect:
        case MindTreeNodeType.getAtt:
        case MindTreeNodeType.getRandom:
        case MindTreeNodeType.getEvent:
            return MindTreeNodeBaseType.Get;
        case MindTreeNodeType.setDesc:
        case MindTreeNodeType.setPlace:
        case MindTreeNodeType.setItem:
        case MindTreeNodeType.setEvent:
        case MindTreeNodeType.setEnd:
        case MindTreeNodeType.setNPC:
        case MindTreeNodeType.setEnter: //地图和功能楼层
        case MindTreeNodeType.setMsg:
        case MindTreeNodeType.setResMap:
        case MindTreeNodeType.setPVPResMap:
        case MindTreeNodeType.setSpellLearn:
            return MindTreeNodeBaseType.Set;
        case MindTreeNodeType.setBattle:
        case MindTreeNodeType.setTalk:
            return MindTreeNodeBaseType.SetWithCondition;
        case MindTreeNodeType.condition:
            return MindTreeNodeBaseType.Condition;
        }
        // Any value with no case lands here, so it gets the same result as condition itself.
        return MindTreeNodeBaseType.Condition;
    }
}

/// <summary>
/// A node of a story tree, the kind of node that GetBaseType sorts.
/// </summary>
public class MindTreeNode
{
}
