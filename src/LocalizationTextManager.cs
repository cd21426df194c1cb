using System.Collections.Generic;
using System.IO;
using UnityEngine;
 
/// <summary>
/// Localization text manager holds a dictionary of localized strings that are loaded from a text file.
/// It also implements a public method for easily accessing key-value combinations.
/// </summary>
public class LocalizationTextManager : MonoBehaviour
{

    // Cache the table, so it needs to be loaded only once if preloaded. (Not associated with the component,
    // but the file itself.)

    private static readonly IDictionary<string, string> TextTable = new Dictionary<string, string>();

    /// <summary>
    /// The table is static and shared, so loading a language through any instance replaces the text
    /// for all of them.
    /// </summary>
    private TextAsset _asset;
    
    /// <summary>
    /// Sets the TextAsset which holds the dictionary.
    /// </summary>
    public TextAsset Language
    {
        set
        {
            _asset = value;
             
            if (_asset == null)
            {
                Debug.LogError("No valid asset file.");
            }else{
                LoadLanguage(_asset);   
            }
        }
    }
     
    /// <summary>
    /// Sets the TextAsset to use from resources.
    /// </summary>
    /// <param name='path'>
    /// Path of the file below a Resources folder, without the extension.
    /// For example: "foo/bar/go" would point to Assets/Resources/foo/bar/go.txt as a TextAsset.
    /// </param>
    public void LoadResource(string path )
    {
        // A path that does not resolve gives null, which the Language setter logs as an error, and
        // the previous table stays in place.
        Language = (TextAsset)Resources.Load(path, typeof(TextAsset));
    }
   
    public void LoadFromSettings(int i)
    {
        // 1 selects Portuguese; any other value falls back to English.
        if (i == 1)
            LoadResource("Localizations/Portugues");
        else
            LoadResource("Localizations/English");
    }
    /// <summary>
    /// Loads the lanague file.
    /// </summary>
    /// <param name='asset'>
    /// A valid localization asset containing a dictionary list.
    /// </param>
    private void LoadLanguage(TextAsset asset)
    {
        // The table is cleared before parsing, so only keys from the new file remain.
        TextTable.Clear();
        var lineNumber = 1;
        string line;
 
        // Read and split each line until no lines remain.
         
        using (var reader = new StringReader(asset.text))
        {
            while ((line = reader.ReadLine()) != null)
            {
                // Split at the first colon only, so "a:b:c" stores "b:c"; blank lines are logged
                // as format errors.
                var lineData = line.Trim().Split(new char[] { ':' }, 2);
                 
                // Each entry is of the form key:value.
                 
                if (lineData.Length > 1)
                {
                    var key = lineData[0]; // dictionary key
                    var value = lineData[1]; // dictionary value
                     
                    // Split never returns null entries, so this test is always true.
                    if (key != null && value != null)
                    {
                        // Keys are trimmed and lowercased so lookups ignore case; values keep
                        // their spacing.
                        var lowerCaseKey = key.Trim().ToLower();
                         
                        if( TextTable.ContainsKey( lowerCaseKey ))
                        {
                            Debug.LogWarning("Duplicate key " + key + " in language file " + asset.name + " detected.");
                        }
                        // On duplicate keys the later line wins, after the warning.
                        TextTable[lowerCaseKey] = value;
                    }
                }else
                {
                    Debug.LogWarning("Format error in language file "
                    	+ asset.name + " on line " +
                        lineNumber + ". Each line must be of format: key value");
                }
                lineNumber++;
            }
        }
    }
 
    /// <summary>
    /// Returns the value for the given dictionary key, or if the key is not found, a placeholder.
    /// </summary>
    /// <param name='key'>
    /// The key must be identical to the corresponding value in the text asset language index.
    /// </param>
    public string Get(string key)
    {
    	// A null key throws here; missing keys return a readable message instead of null, so the
    	// UI still shows something.
    	var lowerCaseKey = key.ToLower();
        var textItem = "Couldn't find key " + key + " in dictionary.";
         
        if ( TextTable.ContainsKey(lowerCaseKey))
        {
            textItem = TextTable[lowerCaseKey];
        }
         
        return textItem;
    }
}
