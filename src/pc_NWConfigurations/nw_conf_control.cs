/*
 * Keeps one shared network configuration object and saves it to, or loads it from, a JSON file
 * with Newtonsoft.Json. Other code reads and edits curr_nw_config through Instance. serialize_it
 * writes the object as indented JSON, and deserialize_it replaces it with the parsed result.
 */
using System;
using System.Linq;
using System.Diagnostics;

using System.IO;
using System.Net.Sockets;

using Newtonsoft.Json;

namespace pc_NWConfigurations
{
    class nw_conf_control
    {
        private static volatile nw_conf_control instance;
        private static object syncRoot = new Object();
        public nwConfiguration curr_nw_config;

        public static nw_conf_control Instance
        {
            get
            {
                // Created on first access; later accesses return the same object, so every caller
                // edits the same curr_nw_config.
                if (instance == null)
                {
                    instance = new nw_conf_control();
                }
                return instance;
            }
        }

        private nw_conf_control()
        {
            // Starts from a default configuration, so a save before any load writes that default
            // object.
            curr_nw_config = new nwConfiguration();
        }

        public void serialize_it(string FileName) 
        { 
        // FileMode.Create replaces an existing file's contents or creates the file, so each save
        // overwrites the last.
        using (FileStream fs = File.Open(FileName, FileMode.Create)) 
        using (StreamWriter sw = new StreamWriter(fs)) 
        using (JsonWriter jw = new JsonTextWriter(sw)) 
        { 
            jw.Formatting = Formatting.Indented; 
             
            JsonSerializer serializer = new JsonSerializer(); 
            // serialize object directly into file stream 
            serializer.Serialize(jw, curr_nw_config); 
        } 
    } 
    
        /// <summary>
        /// A file that fails to parse, or holds no configuration, leaves curr_nw_config as it was. A
        /// missing file throws from File.Open, outside the try.
        /// </summary>
        public void deserialize_it(string Filename) 
        { 
        // deserialize JSON directly from a file 
        using (FileStream fs = File.Open(Filename, FileMode.Open)) 
        using (StreamReader sr = new StreamReader(fs)) 
        using (JsonReader jr = new JsonTextReader(sr)) 
        { 
            JsonSerializer serializer = new JsonSerializer(); 
            try 
            { 
                curr_nw_config = (nwConfiguration)serializer.Deserialize(jr, typeof(nwConfiguration)) ?? curr_nw_config; 
            } 
            catch (Exception e) 
            { 
            Debug.WriteLine("serialisation error" + e.ToString()); 
            return; 
            } 
        } 
    } 
    }
}
