/// <summary>
/// Builds one display entry for a single tier of an achievement: the tier at index picks the name,
/// description and points from the achievement's parallel arrays. An unearned entry gets a progress
/// suffix, either the caller's progressStr or one built by GetProgress from live player counters.
/// Order packs the achievement order and the tier into one sort key. For example, achievement order
/// 3 with tier index 2 gives 302, so entries sort by achievement and then by tier while the index
/// stays below 100. The copy constructor duplicates the five display fields. GetProgress switches
/// on the condition type and formats "(current/target)", where target comes from ConValue[index]
/// and ConProm picks a sub-category, slot or list index. Condition types the switch does not name
/// get an empty string.
/// </summary>
public class Achieve {
		public string Name, Desc;
		public int Point;
		public bool IsGot;
		public int Order;
		public Achieve(Achievement achievement, int index, bool isGot, string progressStr="") {
			Name=achievement.Names[index];
			if (isGot) {
				Desc=achievement.Desc[index];
			} else {
				// The default progressStr is empty, so callers that pass nothing get GetProgress,
				// which is always called here with isGot false. A null progressStr is not equal to
				// string.Empty, and concatenating null adds nothing, so the result is the bare
				// description.
				Desc=progressStr!=string.Empty ? achievement.Desc[index]+progressStr : achievement.Desc[index]+GetProgress(achievement,index, isGot);
			}
			Point=achievement.Point[index];
			IsGot=isGot;
			// The tier index sits in the low two decimal digits, for example order 3 and index 2
			// give 302, so sorting on Order groups tiers under their achievement.
			Order=achievement.Order*100+index;
		}
		public Achieve(Achieve origin) {
			Name=origin.Name;
			Desc=origin.Desc;
			Point=origin.Point;
			IsGot=origin.IsGot;
			Order=origin.Order;
		}

		public static string GetProgress(Achievement achievement,int index,bool isGot){
			string desc=string.Empty;
			switch(achievement.MyConType){
			case Achievement.ConType.Level:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.PlayerData.Level,achievement.ConValue[index]);
				break;
			case Achievement.ConType.CaveLevel:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.PlayerData.CaveLevel,achievement.ConValue[index]);
				break;
			case Achievement.ConType.ZazenTime:
				// Both sides are divided by 3600 using integer division, so partial units are
				// dropped. For example, 5400 of 7200 shows "(1/2)".
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.ZazenTime/3600,achievement.ConValue[index]/3600);
				break;
			case Achievement.ConType.ObtainGold:
				// Both values are divided by 10000 and shown with the unit marker in the format
				// string. For example, 25000 of 100000 shows 2 and 10.
				desc=string.Format("({0}万/{1}万)",PlayerPrefsBridge.Instance.AchievementAccessor.AddGold/10000,achievement.ConValue[index]/10000);
				break;
			case Achievement.ConType.UseGold:
				desc=string.Format("({0}万/{1}万)",PlayerPrefsBridge.Instance.AchievementAccessor.ConsumeGold/10000,achievement.ConValue[index]/10000);
				break;
			case Achievement.ConType.UseDiamond:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.ConsumeDiamond,achievement.ConValue[index]);
				break;
			case Achievement.ConType.AdvertNum:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.AdvertNum,achievement.ConValue[index]);
				break;
			case Achievement.ConType.MarketPurchase:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.MarketPurchase,achievement.ConValue[index]);
				break;
			case Achievement.ConType.JoinSect:
				// Yes-or-no conditions show "(0/1)" until earned and nothing once earned.
				desc=isGot ? string.Empty : "(0/1)";
				break;
			case Achievement.ConType.PrestigeLevel:
				// ConProm is cast to the prestige category whose level is read.
				int prestigeLevel=PlayerPrefsBridge.Instance.PlayerData.GetPrestigeLevel((PrestigeLevel.PrestigeType)achievement.ConProm);
				desc=string.Format("({0}/{1})",prestigeLevel,achievement.ConValue[index]);
				break;
			case Achievement.ConType.SpellNum:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.GetSpellNumByLevel(achievement.ConProm),achievement.ConValue[index]);
				break;
			case Achievement.ConType.AuxSkillLevel:
				// ConProm is used directly as an index into the player's auxiliary skill list, so
				// it must be inside that list's range.
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.PlayerData.AuxSkillList[achievement.ConProm].Level,achievement.ConValue[index]);
				break;
			case Achievement.ConType.AuxSkillToolLevel:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.PlayerData.PropLevelList[achievement.ConProm].Level,achievement.ConValue[index]);
				break;
			case Achievement.ConType.RecipeNum:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.GetRecipeNumByType((Recipe.RecipeType)achievement.ConProm),achievement.ConValue[index]);
				break;
			case Achievement.ConType.ProduceEquipNum:
				int equipNum=0;
				AchievementAccessor acc=PlayerPrefsBridge.Instance.AchievementAccessor;
				// Sums the counters from slot ConProm to the end of the array. For example,
				// ConProm 2 over [5,3,4,1] gives 4+1=5.
				for(int i=achievement.ConProm ; i<acc.ProduceEquip.Length ; i++) {
					equipNum+=acc.ProduceEquip[i];
				}
				desc=string.Format("({0}/{1})",equipNum,achievement.ConValue[index]);
				break;
			case Achievement.ConType.PartnerScore:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.GetPartnerFullScoreNum(),achievement.ConValue[index]);
				break;
			case Achievement.ConType.ProduceDrugNum:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.ProduceDrug,achievement.ConValue[index]);
				break;
			case Achievement.ConType.ProduceMine:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.GetMine,achievement.ConValue[index]);
				break;
			case Achievement.ConType.VisitPartnerNum:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.VisitPartner,achievement.ConValue[index]);
				break;
			case Achievement.ConType.GatherHerb:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.GetHerb,achievement.ConValue[index]);
				break;
			case Achievement.ConType.ObtainPet:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.GetPetNumByType(Pet.PetTypeEnum.Animal,achievement.ConProm),achievement.ConValue[index]);
				break;
			case Achievement.ConType.ObtainPuppet:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.GetPetNumByType(Pet.PetTypeEnum.Puppet,achievement.ConProm),achievement.ConValue[index]);
				break;
			case Achievement.ConType.ObtainGhost:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.GetPetNumByType(Pet.PetTypeEnum.Ghost,achievement.ConProm),achievement.ConValue[index]);
				break;
			case Achievement.ConType.UpLevelPet:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.LevelUpPet,achievement.ConValue[index]);
				break;
			case Achievement.ConType.EvolvePet:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.EvolvePet,achievement.ConValue[index]);
				break;
			case Achievement.ConType.FinishTravelEvent:
				desc=isGot ? string.Empty : "(0/1)" ;
				break;
			case Achievement.ConType.FinishPlotEvent:
				desc=isGot ? string.Empty : "(0/1)";
				break;
			case Achievement.ConType.TowerFloor:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.ActivityData.TowerFloorIndex,achievement.ConValue[index]);
				break;
			case Achievement.ConType.PrestigeTaskNum:
				int taskCount=0;
				AchievementAccessor paa=PlayerPrefsBridge.Instance.AchievementAccessor;
				// Sums finished-task counters from slot ConProm upward, in the same way as the
				// equipment count.
				for (int i=achievement.ConProm ; i<paa.FinishPrestigeTask.Length ; i++) {
					taskCount+=paa.FinishPrestigeTask[i];
				}
				desc=string.Format("({0}/{1})",taskCount,achievement.ConValue[index]);
				break;
			case Achievement.ConType.ProduceRune:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.GetAchievementCount(Achievement.ConType.ProduceRune),achievement.ConValue[index]);
				break;
			case Achievement.ConType.UseRuneWater:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.GetAchievementCount(Achievement.ConType.UseRuneWater),achievement.ConValue[index]);
				break;
			case Achievement.ConType.Soul:
				var childSoulDict=PlayerPrefsBridge.Instance.FormatAccessor.SoulDic;
				// A soul type with no entry in the dictionary counts as 0 instead of throwing.
				desc=string.Format("({0}/{1})",childSoulDict.ContainsKey((Soul.SoulType)achievement.ConProm) ? childSoulDict[(Soul.SoulType)achievement.ConProm] : 0 ,achievement.ConValue[index]);
				break;
			case Achievement.ConType.FormationLevel:
				var copy=Formation.FormationFetcher.GetFormationByCopy(PlayerPrefsBridge.Instance.FormatAccessor.FormatId);
				// This shows a yes-or-no state and not a ratio: "(1/1)" once the current
				// formation's ForLevel reaches the target, otherwise "(0/1)".
				desc=string.Format("({0}/{1})",copy.ForLevel >= achievement.ConValue[index] ? 1 : 0 ,"1");
				break;
			case Achievement.ConType.ChildDevelopNum:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.GetAchievementCount(Achievement.ConType.ChildDevelopNum),achievement.ConValue[index]);
				break;
			case Achievement.ConType.PVEResMapMove:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.GetAchievementCount(Achievement.ConType.PVEResMapMove),achievement.ConValue[index]);
				break;
			case Achievement.ConType.PVPResMapWin:
				desc=string.Format("({0}/{1})",PlayerPrefsBridge.Instance.AchievementAccessor.GetAchievementCount(Achievement.ConType.PVPResMapWin),achievement.ConValue[index]);
				break;
			}
			return desc;
		}
	}
