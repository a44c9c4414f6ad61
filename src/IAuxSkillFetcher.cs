public interface IAuxSkillFetcher
{
    /// <summary>
    /// The key is the level and the skill type together.
    /// </summary>
    AuxSkillLevel GetAuxSkilleByCopy(int level, AuxSkillLevel.SkillType type);
}
