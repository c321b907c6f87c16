/*
 * Static helpers for skills. CreateSkill maps a numeric skill id to the matching Skill subclass
 * bound to a token. ParseSkills turns each element of a JSON node into a SkillData, keeping their
 * order.
 */
using System.Collections.Generic;
using SimpleJSON;

//Esta clase se usa para parsear los datos que llegan y generar las listas de skills.
public class SkillHelper 
{
	public static Skill CreateSkill(int id, PlayerToken t)
	{
		Skill skill = null;

		// Ids that match no listed SkillType fall through to default, so CreateSkill returns null
		// and callers must handle a null skill.
		switch(id) 
		{
		    case (int)SkillType.BlackHole:
			    skill = new BlackHoleSkill(t);
		    break;
		
		    case (int)SkillType.BoostFlip:
			    skill = new BoostFlipSkill(t);
		    break;

		    case (int)SkillType.ComboFlip:
			    skill = new ComboFlipSkill(t);
		    break;

		    case (int)SkillType.Equals:
			    skill = new EqualsSkill(t);
		    break;

		    case (int)SkillType.HideNumbers:
			    skill = new HideNumbersSkill(t);
		    break;

		    case (int)SkillType.ProtectFlip:
			    skill = new ProtectFlipSkill(t);
		    break;

		    case (int)SkillType.ShieldBreak:
			    skill = new ShieldBreakSkill(t);
		    break;

		    default:
		    break;
		}

		return skill;
    }
	
	public static List<SkillData> ParseSkills(JSONNode data)
	{
		List<SkillData> skills = new List<SkillData>();

		// An empty node gives an empty list rather than null.
		for(int i = 0; i < data.Count; i++)
		{
            //Crear objeto skill.
			skills.Add(new SkillData(data[i]));
		}

		return skills;
	}
}
