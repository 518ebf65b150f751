/*
 * Lets the save files' BinaryFormatter build only the save classes and the lists they hold. A type
 * is matched on its name up to the first comma, so the lists match whichever core library wrote
 * them, and any other type stops the read with a SerializationException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

public class SaveDataBinder : SerializationBinder
{
    private static readonly Type[] savedTypes = { typeof(PlayerData), typeof(GameData), typeof(HighscoreData), typeof(List<string>), typeof(List<int>), typeof(List<float>) };

    public override Type BindToType(string assemblyName, string typeName)
    {
        foreach (Type savedType in savedTypes)
        {
            if (savedType.FullName.Split(',')[0] == typeName.Split(',')[0])
            {
                return savedType;
            }
        }
        throw new SerializationException("Not a save type: " + typeName);
    }
}
