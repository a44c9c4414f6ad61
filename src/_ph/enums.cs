public enum ItemInventoryType { None } public enum MindTreeNodeType { npc, map }
