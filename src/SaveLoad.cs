/*
 * Persists the inventory and equipped-item lists held in GameManager as BinaryFormatter files
 * under Application.persistentDataPath, one file per list. Each save first asks InventoryManager
 * to rebuild its list from the scene and then overwrites the file. Each load replaces the
 * GameManager list and returns whether the file existed. Loads use a binder that admits only the
 * item types.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


public static class SaveLoad  {

    private sealed class ItemStatsBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the type named in the stream and accepts only the list, the item class, its
        /// array and the slot enum, which are what a serialized List&lt;ItemStats&gt; contains. Any
        /// other name, or a name that does not resolve, throws SerializationException and stops the
        /// load.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == typeof(List<ItemStats>) || type == typeof(ItemStats) || type == typeof(ItemStats[]) || type == typeof(ItemSlotType))
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

   public static void Save()
    {
        InventoryManager.SaveIventory();

        BinaryFormatter bf = new BinaryFormatter();
       // File.Create truncates an existing file, so each call replaces the previous save.
       FileStream fs =  File.Create(Application.persistentDataPath + "/savedInventory.gd");
        bf.Serialize(fs, GameManager.ItemsInInventory);
        fs.Close();

    }

    public static void SaveEquipedItems() 
    {
        InventoryManager.SaveEquipedItems();
        if(GameManager.EquipedItems!=null)
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream fs = File.Create(Application.persistentDataPath + "/savedEquipedItems.gd");
            bf.Serialize(fs, GameManager.EquipedItems);
            fs.Close();
        }
    }

    /// <summary>
    /// Returns false without touching GameManager.ItemsInInventory when no save file exists.
    /// </summary>
    public static bool LoadInventoryItems() 
    {

        if (File.Exists(Application.persistentDataPath + "/savedInventory.gd")) 
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ItemStatsBinder();
            FileStream fs = File.Open(Application.persistentDataPath + "/savedInventory.gd", FileMode.Open);

            GameManager.ItemsInInventory = (List<ItemStats>)bf.Deserialize(fs);

            fs.Close();
            

            return true;
        }
        return false;
    }

    /// <summary>
    /// Loads the equipped list with the same binder; if the file is absent,
    /// GameManager.EquipedItems keeps its current value.
    /// </summary>
    public static bool LoadEquipedItems()
    {

        if (File.Exists(Application.persistentDataPath + "/savedEquipedItems.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ItemStatsBinder();
            FileStream fs = File.Open(Application.persistentDataPath + "/savedEquipedItems.gd", FileMode.Open);

            GameManager.EquipedItems = (List<ItemStats>)bf.Deserialize(fs);

            fs.Close();


            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes both save files if present; MenuManager.DeleteStats calls this after clearing
    /// PlayerPrefs.
    /// </summary>
    public static void DeleteItems()
    {

        if (File.Exists(Application.persistentDataPath + "/savedInventory.gd"))
        {
            File.Delete(Application.persistentDataPath + "/savedInventory.gd");
        }

        if (File.Exists(Application.persistentDataPath + "/savedEquipedItems.gd"))
        {
            File.Delete(Application.persistentDataPath + "/savedEquipedItems.gd");
        }
    }

}
