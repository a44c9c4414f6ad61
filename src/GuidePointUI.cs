/// <summary>
///  指引点 UI 类型
/// </summary>
public  enum  GuidePointUI : short
{

	/// <summary>
	/// Entries are grouped by screen prefix: Lobby first, then World, Cave, Inventory, Sect,
	/// Activity, Shop and Head.
	/// </summary>
	Lobby_WorldBtn =0, //Lobby 上的世界按钮
	Lobby_RoleInfoBtn =1, //Lobby 上的人物按钮
	Lobby_CaveBtn = 2,
	Lobby_RankBtn = 3,
	Lobby_ShopBtn = 4,
	Lobby_ActivityBtn = 5,
	Lobby_InventoryBtn = 6,
	Lobby_HeadBtn = 7,
	Lobby_VipBtn = 8,             //成就按钮
	Lobby_SectBtn = 9,
	World_TravelTab = 10,
	/// <summary>
	/// Takes 11 implicitly, so the numbering stays contiguous with its explicit neighbours.
	/// </summary>
	World_DungeonMapTab,
	Cave_AuxSkillTab = 12,
	Cave_AuxSkillTab_SkillType= 13,
	Cave_AuxSkillTab_SkillType_RecipeTab = 14,
	Inventory_PetTab = 15,
	Inventory_PetTab_PetType = 16,
	Inventory_SpellTab = 17,
	Inventory_SpellTab_SpellType = 18,
	Sect_ChildTab_ChildTravelTab = 19,
    Activity_PrestigeTaskTab = 20, //声望任务手动点击
    Activity_Tower = 21,
    Activity_PVP = 22,
   	Shop_MarketTab = 23,
    Head_MailTab = 24,


	/// <summary>
	/// Follows Head_MailTab, so it equals 25, the number of guide points.
	/// </summary>
	Max
}
