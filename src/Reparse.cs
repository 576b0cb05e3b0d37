/*
 * Converts semicolon-separated translation tables into one text file per column. On Start, Parse
 * loads every csv file in the translations folder and passes each one to
 * CreateTranslationDocuments. That method splits the rows, appends the chosen cells to per-column
 * builders in contentByLanguage, and writes each builder to a lowercased .txt file under the data
 * path's Resources/Translations folder. The item and channel folders are loaded and checked for
 * emptiness, but their files are not converted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Reparse : MonoBehaviour
{
    /// <summary>
    /// Column order of each row, so a cell's index in the split line matches its index here.
    /// </summary>
    private string[] translationStructure =
    {
        "Block",
        "ID",
        "German",
        "English",
        "Comment",
        "French",
        "Spanish",
        "Italian",
        "Russian",
        "Japanese",
        "Chinese"
    };

    /// <summary>
    /// The columns that get an output file. Block (0) and Comment (4) are left out.
    /// </summary>
    private List<int> languageColumns = new List<int>
    {
        1, 2, 3, 5, 6, 7, 8, 9, 10
    };

    /// <summary>
    /// Keys are column indexes. The builders persist across files, so each further csv appends to
    /// the same builders, and the outputs are rewritten with the combined text.
    /// </summary>
    private Dictionary<int, StringBuilder> contentByLanguage = new Dictionary<int, StringBuilder>();

    private void Start()
    {
        Parse();
    }

    public void Parse()
    {
        var textHolders = FileManagement.LoadAllTextfilesAtPath(false, TRANSLATIONTEXTS, EXTENSION);
        if (textHolders.Count == 0)
            Debug.Log("No Text Files");
        foreach (var textHolder in textHolders)
        {
            CreateTranslationDocuments(textHolder);
        }

        textHolders = FileManagement.LoadAllTextfilesAtPath(false, ITEMTEXTS, EXTENSION);
        if (textHolders.Count == 0)
            Debug.Log("No Text Files");

        textHolders = FileManagement.LoadAllTextfilesAtPath(false, CHANNELTEXTS, EXTENSION);
        if (textHolders.Count == 0)
            Debug.Log("No Text Files");
    }

    private const string CHANNELTEXTS = "CSV/Channels";
    private const string ITEMTEXTS = "CSV/Items";
    private const string TRANSLATIONTEXTS = "CSV/Translations";

    private const string EXTENSION = "csv";
    private const string EXPORTEXTENSION = "txt";
    private const string NEWLINE = "\n";

    private void CreateTranslationDocuments(FileManagement.TextfileHolder textHolder)
    {
        var reader = new StringReader(textHolder.content);
        string readLine = reader.ReadLine() ?? string.Empty;
        do
        {
            string[] lineContent = readLine.Split(';');
            // Padding every row to 11 cells lets short rows be indexed safely; the missing cells
            // become null.
            Array.Resize(ref lineContent, translationStructure.Length);
            for (int i = 0; i < translationStructure.Length; i++)
            {
                // A row with an empty Block cell contributes nothing to any output.
                if (i == 0)
                {
                    if (string.IsNullOrEmpty(lineContent[i]))
                        break;
                }

                if (languageColumns.Contains(i))
                {
                    int outputDummy = 0;
                    // An empty or numeric ID is replaced by the Block value. For example, the row
                    // Intro;12;Hallo;Hello writes Intro to the ID output instead of 12, while a
                    // non-numeric ID such as greet is written as it is.
                    if (i == 1)
                    {
                        if (string.IsNullOrEmpty(lineContent[i]) || int.TryParse(lineContent[i], out outputDummy))
                        {
                            GetContentDictionary(i).AppendLine(lineContent[i - 1]);
                            continue;
                        }
                    }
                    // A null cell left by padding appends only a newline, which keeps the line
                    // counts of all outputs aligned.
                    GetContentDictionary(i).AppendLine(lineContent[i]);
                }
            }
            readLine = reader.ReadLine();
        } while (readLine != null);

        int languageIndex = 0;
        // The n-th builder enumerated is named after translationStructure[languageColumns[n]], so
        // the ID builder becomes id.txt once WriteFile lowercases the name.
        foreach (var content in contentByLanguage)
        {
            string docName = translationStructure[languageColumns[languageIndex]] + '.' + EXPORTEXTENSION;
            Debug.Log("Writing file: " + docName + " to: " + Application.dataPath + "/Resources/Translations");
            WriteFile(content.Value.ToString(), docName, Application.dataPath + "/Resources/Translations");
            languageIndex++;
        }
    }

    /// <summary>
    /// Creates the builder for a column on its first use.
    /// </summary>
    private StringBuilder GetContentDictionary(int index)
    {
        if (!contentByLanguage.ContainsKey(index))
        {
            contentByLanguage.Add(index, new StringBuilder());
        }

        return contentByLanguage[index];
    }

    private void WriteFile(string text, string fileNameWithExtension, string path)
    {
        string filePath = path + '/' + fileNameWithExtension.ToLower();

        // The folder is created if needed, and File.CreateText overwrites any existing file.
        Directory.CreateDirectory(path);
        var writer = File.CreateText(filePath);
        writer.Write(text);
        writer.Close();
    }
}
