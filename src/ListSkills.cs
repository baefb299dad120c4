/*
 * Serializable wrapper that lets the skill list be saved as JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class ListSkills
{
    public List<Skill> listSkills = new List<Skill>();
}
