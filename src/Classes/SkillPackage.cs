/*
 * Converts skill data between one binary file and three XML files, one per table. Reading and
 * writing go through a matching pair of count-prefixed table helpers, called in the same fixed
 * order. A written file therefore reads back as the same three tables. XML export and import
 * serialize each array independently.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BinXmlConverter.Classes
{
    /// <summary>
    /// Skill.bin, little-endian: skills, tamer skills, area checks, each an Int32 count then its records;
    /// a Skill is Id then Name (length-prefixed UTF-8), a TamerSkill Index then SkillCode, an AreaCheck
    /// SkillCode then MapId. Each table goes to XML as its own array file.
    /// </summary>
    public static class SkillPackage
    {
        public static (Skill[], TamerSkill[], AreaCheck[]) ReadFromBinary(string path)
        {
            using var r = new BinaryReader(File.OpenRead(path));
            // Tuple elements are evaluated left to right, so the tables are read in file order
            // from the one shared reader. For example, a skill count of 2 consumes two Id/Name
            // pairs before the tamer-skill count is read.
            return (Table(r, () => new Skill { Id = r.ReadUInt32(), Name = r.ReadString() }),
                Table(r, () => new TamerSkill { Index = r.ReadUInt32(), SkillCode = r.ReadUInt32() }),
                Table(r, () => new AreaCheck { SkillCode = r.ReadUInt32(), MapId = r.ReadUInt32() }));
        }

        public static void WriteToBinary(string path, Skill[] skills, TamerSkill[] tamerSkills, AreaCheck[] areaChecks)
        {
            using var w = new BinaryWriter(File.Create(path));
            Table(w, skills, s => { w.Write(s.Id); w.Write(s.Name); });
            Table(w, tamerSkills, t => { w.Write(t.Index); w.Write(t.SkillCode); });
            Table(w, areaChecks, a => { w.Write(a.SkillCode); w.Write(a.MapId); });
        }

        public static void ExportToXml(string skillXml, string tamerSkillXml, string areaCheckXml, Skill[] skills, TamerSkill[] tamerSkills, AreaCheck[] areaChecks)
        {
            Save(skillXml, skills);
            Save(tamerSkillXml, tamerSkills);
            Save(areaCheckXml, areaChecks);
        }

        public static (Skill[], TamerSkill[], AreaCheck[]) ImportFromXml(string skillXml, string tamerSkillXml, string areaCheckXml) =>
            (Load<Skill>(skillXml), Load<TamerSkill>(tamerSkillXml), Load<AreaCheck>(areaCheckXml));

        /// <summary>
        /// ToArray forces every record to be read before the next table starts, since Select alone
        /// is lazy. A count of zero gives an empty array, and a negative count makes
        /// Enumerable.Range throw.
        /// </summary>
        private static T[] Table<T>(BinaryReader r, Func<T> read) => Enumerable.Range(0, r.ReadInt32()).Select(_ => read()).ToArray();

        private static void Table<T>(BinaryWriter w, T[] rows, Action<T> write)
        {
            // The count goes first so the reader knows how many records follow.
            w.Write(rows.Length);
            foreach (var row in rows)
                write(row);
        }

        private static void Save<T>(string path, T[] rows)
        {
            using var stream = File.Create(path);
            new XmlSerializer(typeof(T[])).Serialize(stream, rows);
        }

        private static T[] Load<T>(string path)
        {
            using var stream = File.OpenRead(path);
            // The cast holds only when the file's root was written as an array of T.
            return (T[])new XmlSerializer(typeof(T[])).Deserialize(stream)!;
        }
    }

    public class Skill
    {
        public uint Id;
        public string Name = "";
    }

    public class TamerSkill
    {
        public uint Index;
        public uint SkillCode;
    }

    public class AreaCheck
    {
        public uint SkillCode;
        public uint MapId;
    }
}
