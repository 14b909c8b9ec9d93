/*
 * Reads a skill binary into three record arrays, writes them to three XML files, reads those XML
 * files back and writes a rebuilt binary from them. It then compares the source and rebuilt files
 * byte by byte and prints the record counts, whether the bytes match, the first differing offset
 * and both lengths.
 */
using System;
using System.IO;
using System.Linq;
using BinXmlConverter.Classes;

internal class Program
{
    private static void Main(string[] args)
    {
        // The first argument, when given, is the root folder under which the DATA, XML and BIN
        // paths are built.
        string root = args.Length > 0 ? args[0] : @"C:\GDMO\BDMO\DProject_vs2022\Tool\BinXmlConverter2\bin\Debug\net8.0-windows";
        string source = Path.Combine(root, "DATA", "Skill.bin");
        string xmlDir = Path.Combine(root, "XML", "Skill");
        Directory.CreateDirectory(xmlDir);
        string xmlA = Path.Combine(xmlDir, "Skill.xml");
        string xmlB = Path.Combine(xmlDir, "TamerSkill.xml");
        string xmlC = Path.Combine(xmlDir, "AreaCheck.xml");
        string rebuilt = Path.Combine(root, "BIN", "Skill.roundtrip.bin");
        Directory.CreateDirectory(Path.GetDirectoryName(rebuilt)!);

        var (skills, tamerSkills, areaChecks) = SkillPackage.ReadFromBinary(source);
        SkillPackage.ExportToXml(xmlA, xmlB, xmlC, skills, tamerSkills, areaChecks);
        // The rebuilt binary comes from the re-imported XML, not from the arrays read above, so
        // the comparison also tests the XML export and import.
        var (importedSkills, importedTamerSkills, importedAreaChecks) = SkillPackage.ImportFromXml(xmlA, xmlB, xmlC);
        SkillPackage.WriteToBinary(rebuilt, importedSkills, importedTamerSkills, importedAreaChecks);

        byte[] left = File.ReadAllBytes(source);
        byte[] right = File.ReadAllBytes(rebuilt);
        bool same = left.SequenceEqual(right);
        int firstDiff = -1;
        if (!same)
        {
            int count = Math.Min(left.Length, right.Length);
            for (int i = 0; i < count; i++)
            {
                if (left[i] != right[i])
                {
                    firstDiff = i;
                    break;
                }
            }
            // If one file is a prefix of the other, no byte differs within the shorter length, so
            // the first difference is that length; for example, 100 and 104 bytes give 100.
            // firstDiff stays -1 when the files are identical.
            if (firstDiff < 0 && left.Length != right.Length)
                firstDiff = count;
        }

        Console.WriteLine($"skills={skills.Length}");
        Console.WriteLine($"tamerSkills={tamerSkills.Length}");
        Console.WriteLine($"areaChecks={areaChecks.Length}");
        Console.WriteLine($"sameBytes={same}");
        Console.WriteLine($"firstDiff={firstDiff}");
        Console.WriteLine($"originalLen={left.Length}");
        Console.WriteLine($"rebuiltLen={right.Length}");
    }
}
