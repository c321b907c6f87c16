using System.Collections.Generic;
using SimpleJSON;

//Esta clase se usa para parsear los datos que llegan y generar las listas de skills.
public class SkillHelper 
{
	/// <summary>
	/// Maps skill id 1 to 7 to its class. Any other id returns null, so callers must allow for a
	/// token with no skill.
	/// </summary>
	public static Skill CreateSkill(int id, PlayerToken t)
	{
		Skill skill = null;

		switch(id) 
		{
		    case 1:
			    skill = new BlackHoleSkill(t);
		    break;
		
		    case 2:
			    skill = new BoostFlipSkill(t);
		    break;

		    case 3:
			    skill = new ComboFlipSkill(t);
		    break;

		    case 4:
			    skill = new EqualsSkill(t);
		    break;

		    case 5:
			    skill = new HideNumbersSkill(t);
		    break;

		    case 6:
			    skill = new ProtectFlipSkill(t);
		    break;

		    case 7:
			    skill = new ShieldBreakSkill(t);
		    break;

		    default:
		    break;
		}

		return skill;
    }
	
	/// <summary>
	/// Builds one SkillData per entry of the array, in order. An empty node gives an empty list.
	/// </summary>
	public static List<SkillData> ParseSkills(JSONNode data)
	{
		List<SkillData> skills = new List<SkillData>();

		for(int i = 0; i < data.Count; i++)
		{
            //Crear objeto skill.
			skills.Add(new SkillData(data[i]));
		}

		return skills;
	}
}
