/*
 * Keeps the user's plates in memory in a single, lazily created instance, which reads
 * UserDefine.xml under StockDA.DataPath on the first GetInstance. Lookups match a plate by Id or
 * Name with List.Find, so an id or name that matches no plate ends in a NullReferenceException.
 * Each change rewrites the whole file.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 用户的自定义板块，保存在 Data/UserDefine.xml；板块 0 为自选股。
    /// </summary>
    public class UserDefineFactory
    {
        private static UserDefineFactory instance = null;
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<UserDefinePlate>), new XmlRootAttribute("UserDefine"));
        private readonly string path = Path.Combine(StockDA.DataPath, "UserDefine.xml");
        private readonly List<UserDefinePlate> plates;

        private UserDefineFactory()
        {
            using (Stream stream = File.OpenRead(this.path))
            {
                this.plates = (List<UserDefinePlate>)serializer.Deserialize(stream);
            }
        }

        public static UserDefineFactory GetInstance()
        {
            if (null == instance)
            {
                instance = new UserDefineFactory();
            }
            return instance;
        }

        public List<UserDefinePlate> Plates
        {
            get { return this.plates; }
        }

        public List<StockCode> GetStockListById(int id)
        {
            // Returns a copy of the plate's codes, so callers can change the list without touching
            // the stored plate.
            return new List<StockCode>(this.plates.Find(p => id == p.Id).Codes);
        }

        public string GetStockGroupName(int id)
        {
            return this.plates.Find(p => id == p.Id).Name;
        }

        public void DeleteFromPlate(string name)
        {
            // Empties the whole plate, not a single code, then saves.
            this.plates.Find(p => name == p.Name).Codes.Clear();
            this.Save();
        }

        public void InsertToPlate(string name, List<StockCode> scs)
        {
            // Codes already in the plate are appended again; nothing checks for duplicates.
            this.plates.Find(p => name == p.Name).Codes.AddRange(scs);
            this.Save();
        }

        private void Save()
        {
            using (Stream stream = File.Create(this.path))
            {
                serializer.Serialize(stream, this.plates);
            }
        }
    }
}
