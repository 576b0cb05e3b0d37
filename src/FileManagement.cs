/*
 * Loads text files bundled under a Resources folder into simple name/content holders and finds one
 * by name. LoadTextAsset builds the full list through LoadAllTextfilesAtPath, which wraps each
 * TextAsset with CreateTextFileHolder. A second CreateTextFileHolder overload reads files from
 * disk through FileInfo, for AddFileInfosToAllFiles.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class FileManagement
{
    public static TextAsset[] LoadAllTextAssetsAtPath(string folderName, string fileExtension)
    {
        return null;
    }

    public static List<TextfileHolder> LoadAllTextfilesAtPath(string folderName, string fileExtension)
    {
        return LoadAllTextfilesAtPath(true, folderName, fileExtension);
    }

    public static List<TextfileHolder> LoadAllTextfilesAtPath(bool inResources, string folderName, string fileExtension)
    {
        List<TextfileHolder> fileHolder = new List<TextfileHolder>();
        if (fileHolder.Count == 0)
        {
            // Loads every TextAsset under that Resources subfolder; the list is empty when the
            // folder has none.
            var textAssets = Resources.LoadAll<TextAsset>(folderName);
            foreach (var textAsset in textAssets)
            {
                TextfileHolder newHolder = CreateTextFileHolder(textAsset);
                fileHolder.Add(newHolder);
            }
        }

        return fileHolder;
    }

    private static void AddFileInfosToAllFiles(List<TextfileHolder> fileHolder, FileInfo[] fileInfos, string fileExtension)
    {
        foreach (FileInfo fileInfo in fileInfos)
        {
            // Filters on a case-sensitive suffix check of the file name.
            if (!fileInfo.Name.EndsWith(fileExtension))
                continue;

            TextfileHolder newHolder = CreateTextFileHolder(fileInfo);
            fileHolder.Add(newHolder);
        }
    }

    public static TextfileHolder LoadTextAsset(string folderName, string fileName, string extension)
    {
        List<TextfileHolder> holders = LoadAllTextfilesAtPath(folderName, extension);
        // Makes the extension start with a dot, so "csv" and ".csv" both become ".csv"; an empty
        // extension throws here.
        if (extension[0] != '.')
            extension = extension.Insert(0, ".");

        foreach (TextfileHolder holder in holders)
        {
            // Accepts either name form. TextAsset names carry no extension, so for holders loaded
            // from Resources the bare fileName is the one that matches. The first match wins, and
            // null is returned when nothing matches.
            if (holder.fileName == fileName + extension || holder.fileName == fileName)
                return holder;
        }

        return null;
    }

    private static TextfileHolder CreateTextFileHolder(TextAsset textAsset)
    {
        TextfileHolder newContent = new TextfileHolder
        {
            content = textAsset.text,
            fileName = textAsset.name
        };

        return newContent;
    }

    private static TextfileHolder CreateTextFileHolder(FileSystemInfo fileInfo)
    {
        TextfileHolder newContent = new TextfileHolder();

        newContent.content = File.ReadAllText(fileInfo.FullName);
        newContent.fileName = fileInfo.Name;

        return newContent;
    }

    public class TextfileHolder
    {
        public string fileName = string.Empty;
        public string content = string.Empty;
    }
}
