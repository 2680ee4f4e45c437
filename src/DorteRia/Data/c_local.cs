/*
 * Saves and loads per-user game data under Application.persistentDataPath. Each file name is a
 * fixed numeric prefix plus the MD5 hash of LocalUserKey, and each file's content is encrypted
 * with a 32-character key derived from that user key. XML-shaped data (user, item, coin, treasure
 * box, game info, map) is written from c_xml's collections or a caller's XmlDocument and read back
 * as documents or text. Scores are stored as a binary table. Outgoing packets are appended to a
 * binary queue file that is later decoded into JSON. Set LocalUserKey first, because every path
 * and the encryption key come from it. The packet queue keeps its stream and writer between calls
 * until InitLocalPacketStream or RemoveLocalPacketFile resets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;

using JsonFx.Json;
using UnityEngine;

using DorteRia.Networks;
using DorteRia.UI.Control;
using Random = UnityEngine.Random;

namespace DorteRia.Data {
    public class c_local {
        private static StringBuilder stringBuilder = new StringBuilder();
        
        /// <summary>
        /// Set only by the LocalUserKey setter. It stays empty until a non-empty key is assigned,
        /// and every Get method, LoadScoreInfo and GetLocalPacketJsonString return early while it
        /// is empty.
        /// </summary>
        private static string strEncryptionKey = string.Empty;
        private static string strLocalUserKey = string.Empty;
        public static string LocalUserKey {
            // Repeats the user key cyclically to fill exactly 32 characters. For example, "abc"
            // becomes ten copies of "abc" followed by "ab", and a 40-character key keeps only its
            // first 32 characters. Assigning null or empty changes LocalUserKey but leaves the
            // previously derived encryption key in place.
            set {
                strLocalUserKey = value;
                if(!string.IsNullOrEmpty(strLocalUserKey)) {
                    char[] lastString = new char[32];
                    for (int i = 0; i < 32; ++i) {
                        lastString[i] = strLocalUserKey[i % strLocalUserKey.Length];
                    }

                    strEncryptionKey = new string(lastString);
                }
            }
            get {
                return strLocalUserKey;
            }
        }

		// Game Related Files
		private readonly string localGameInfoFileNameHeader = "1008";
		/// <summary>
		/// Each prefix is put in front of the MD5 hash of LocalUserKey to form a file name, such as
		/// "1010" plus the hash for user info. Each user therefore gets a separate set of files,
		/// and the prefix tells the file kinds apart.
		/// </summary>
		private readonly string localUserInfoFileNameHeader = "1010";
		private readonly string localMapFileNameHeader = "1012";
		private readonly string localScoreInfoFileNameHeader = "1014";
		private readonly string localPacketFileNameHeader = "1016";
		private readonly string localItemInfoFileNameHeader = "1018";
		private readonly string localCoinInfoFileNameHeader = "1020";
		private readonly string localTboxInfoFileNameHeader = "1022";
		
        /// <summary>
        /// Returns true exactly when the map file for the current user key exists. The game info
        /// file is not checked.
        /// </summary>
        public bool IsExistGameInfoAndMapFile() {
            if (false == IsExistMapXML()) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes every key/value pair of c_xml.userInfo as an attribute of a single WATERSPLASH
        /// root element, then encrypts the serialized XML as text and overwrites the whole file.
        /// </summary>
        public void SaveUserInfo() {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlWaterSplash = xmlDoc.CreateElement("WATERSPLASH");
            foreach(string strKey in c_xml.userInfo.Keys) {
                xmlWaterSplash.SetAttribute(strKey, c_xml.userInfo[strKey]);
            }
            xmlDoc.AppendChild(xmlWaterSplash);
            
            string strSavePath = Path.Combine(Application.persistentDataPath, this.localUserInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));
            File.WriteAllText(strSavePath, DorteRia.Util.DataEncryption.EncryptString(xmlDoc.OuterXml, strEncryptionKey));
        }

        /// <summary>
        /// Each dictionary in c_xml.ItemInfoObj becomes one ITEM element, in list order, with its
        /// entries as attributes under an ITEMINFO root. An empty list still writes a root with no
        /// children.
        /// </summary>
        public void SaveLocalItemInfo() {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlItemInfo = xmlDoc.CreateElement("ITEMINFO");
            for(int i = 0; i < c_xml.ItemInfoObj.Count; i++) {				
                XmlElement xmlItem = xmlDoc.CreateElement("ITEM");
                foreach(string strKey in c_xml.ItemInfoObj[i].Keys) {
                    xmlItem.SetAttribute(strKey, c_xml.ItemInfoObj[i][strKey]);
                }				
                xmlItemInfo.AppendChild(xmlItem);
            }
            xmlDoc.AppendChild(xmlItemInfo);
            string strSavePath = Path.Combine(Application.persistentDataPath, this.localItemInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));				
            File.WriteAllText(strSavePath, DorteRia.Util.DataEncryption.EncryptString(xmlDoc.OuterXml, strEncryptionKey));			
        }		

        /// <summary>
        /// Uses the same layout as the item file: one COINPRICE element per dictionary in
        /// c_xml.CoinInfoObj, under a COINPRICEINFO root.
        /// </summary>
        public void SaveLocalCoinInfo() {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlcoinPriceInfo = xmlDoc.CreateElement("COINPRICEINFO");
            for(int i = 0; i < c_xml.CoinInfoObj.Count; i++) {
                XmlElement xmlcoinPrice = xmlDoc.CreateElement("COINPRICE");
                foreach(string strKey in c_xml.CoinInfoObj[i].Keys) {
                    xmlcoinPrice.SetAttribute(strKey, c_xml.CoinInfoObj[i][strKey]);
                }
                xmlcoinPriceInfo.AppendChild(xmlcoinPrice);
            }
            xmlDoc.AppendChild(xmlcoinPriceInfo);
            string strSavePath = Path.Combine(Application.persistentDataPath, this.localCoinInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));				
            File.WriteAllText(strSavePath, DorteRia.Util.DataEncryption.EncryptString(xmlDoc.OuterXml, strEncryptionKey));
        }		

        /// <summary>
        /// Each treasure box i becomes a TBOX element with its own attributes plus one nested
        /// STARKEYINFO element, which holds a STARKEY child per dictionary in
        /// c_xml.starKeyInfoObj[i]. Both lists are walked with the same index, so starKeyInfoObj
        /// needs at least as many entries as tBoxInfoObj or indexing throws.
        /// </summary>
        public void SaveLocalTBOXInfo() {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmltBoxInfo = xmlDoc.CreateElement("TBOXINFO");
            for(int i = 0; i < c_xml.tBoxInfoObj.Count; i++) {				
                XmlElement xmltBox = xmlDoc.CreateElement("TBOX");
                foreach(string strKey in c_xml.tBoxInfoObj[i].Keys) {
                    xmltBox.SetAttribute(strKey, c_xml.tBoxInfoObj[i][strKey]);
                }

                XmlElement xmlstarKeyInfo = xmlDoc.CreateElement("STARKEYINFO");
                for(int j = 0; j < c_xml.starKeyInfoObj[i].Count; j++) {
                    XmlElement xmlstarKey = xmlDoc.CreateElement("STARKEY");
                    foreach(string strKey in c_xml.starKeyInfoObj[i][j].Keys) {
                        xmlstarKey.SetAttribute(strKey, c_xml.starKeyInfoObj[i][j][strKey]);
                    }
                    xmlstarKeyInfo.AppendChild(xmlstarKey);
                }
                xmltBox.AppendChild(xmlstarKeyInfo);

                xmltBoxInfo.AppendChild(xmltBox);
            }
            xmlDoc.AppendChild(xmltBoxInfo);
            string strSavePath = Path.Combine(Application.persistentDataPath, this.localTboxInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));				
            File.WriteAllText(strSavePath, DorteRia.Util.DataEncryption.EncryptString(xmlDoc.OuterXml, strEncryptionKey));			
        }	

        /// <summary>
        /// Empties the first GAMEINFO, FRIENDSINFO, MESSAGEINFO and INVITEINFO elements before
        /// saving, so only the rest of the structure is stored. RemoveAll drops child nodes and
        /// attributes alike. The change is made in the caller's own document, so the caller sees
        /// those sections emptied afterwards.
        /// </summary>
        public void SaveLocalGameInfo(XmlDocument xmlDoc) {
            XmlNodeList xmlGameTag = xmlDoc.GetElementsByTagName("WATERSPLASH");
            XmlNodeList xmlGameInfo = xmlDoc.GetElementsByTagName("GAMEINFO");
            XmlNodeList xmlFriendsInfo = xmlDoc.GetElementsByTagName("FRIENDSINFO");
            XmlNodeList xmlMessageInfo = xmlDoc.GetElementsByTagName("MESSAGEINFO");
            XmlNodeList xmlInviteInfo = xmlDoc.GetElementsByTagName("INVITEINFO");

            // GetElementsByTagName returns an empty list when no tag matches, so the Count check
            // is what skips a missing section.
            if(xmlGameInfo != null && xmlGameInfo.Count > 0) {
                xmlGameInfo[0].RemoveAll();
            }
            if(xmlFriendsInfo != null && xmlFriendsInfo.Count > 0) {
                xmlFriendsInfo[0].RemoveAll();
            }
            if(xmlMessageInfo != null && xmlMessageInfo.Count > 0) {
                xmlMessageInfo[0].RemoveAll();
            }
            if(xmlInviteInfo != null && xmlInviteInfo.Count > 0) {
                xmlInviteInfo[0].RemoveAll();
            }
            string strSavePath = Path.Combine(Application.persistentDataPath, this.localGameInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));
            File.WriteAllText(strSavePath, DorteRia.Util.DataEncryption.EncryptString(xmlDoc.OuterXml, strEncryptionKey));
        }

        /// <summary>
        /// Holds one entry per level, with level n at index n-1. It is filled by CreateScoreInfo or
        /// LoadScoreInfo, changed by UpdateScoreInfo and written to disk only by SaveScoreInfo.
        /// </summary>
        public List<localScoreInfo> listScoreInfo = new List<localScoreInfo>();
        /// <summary>
        /// Replaces the table with maxLevel zeroed entries in memory only; nothing reaches disk
        /// until SaveScoreInfo runs. A maxLevel of zero or below leaves the list empty.
        /// </summary>
        public void CreateScoreInfo(int maxLevel) {
            listScoreInfo.Clear();

            for(int i = 0; i < maxLevel; ++i) {
                listScoreInfo.Add(new localScoreInfo(0, 0));
            }
        }

        /// <summary>
        /// Rebuilds listScoreInfo from the encrypted score file. The decrypted layout is a uint
        /// count followed by that many records, each a 4-byte int score and a 1-byte star point,
        /// which matches what SaveScoreInfo writes. If the file is missing or decrypts to nothing,
        /// the list is filled with GAME_DEFINE.MaxLevel zeroed rows and saved straight back, so the
        /// file exists on the next load.
        /// </summary>
        public void LoadScoreInfo() {
            // Returns before Clear, so without a key the existing list is left exactly as it was.
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return;
            }

            bool isCreateScoreInfo = false;
            listScoreInfo.Clear();

            string strScoreInfoPath = Path.Combine(Application.persistentDataPath, this.localScoreInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));
            if(File.Exists(strScoreInfoPath)) {
                using(MemoryStream stream = new MemoryStream()) {
                    byte[] buffer = DorteRia.Util.DataEncryption.DecryptBytes(File.ReadAllBytes(strScoreInfoPath), strEncryptionKey);
                    if(buffer == null || buffer.Length == 0) {
                        isCreateScoreInfo = true;
                    }
                    else {
                        stream.Write(buffer, 0, buffer.Length);
                        stream.Flush();
                        stream.Position = 0;

                        using(BinaryReader reader = new BinaryReader(stream)) {
                            int nScore = 0;
                            int iStarPoint = 0;

                            // The header count drives the loop. If the buffer holds fewer records
                            // than the count claims, ReadInt32 or ReadByte throws
                            // EndOfStreamException partway through filling the list.
                            uint unPacketCount = reader.ReadUInt32();
                            for(int i = 0; i < unPacketCount; ++i) {
                                nScore = reader.ReadInt32();
                                iStarPoint = Convert.ToInt32(reader.ReadByte());

                                listScoreInfo.Add(new localScoreInfo(nScore, iStarPoint));
                            }
                        }
                    }
                }
            }
            else {
                isCreateScoreInfo = true;
            }

            if(isCreateScoreInfo) {
                // Uses GAME_DEFINE.MaxLevel here, not any maxLevel earlier passed to
                // CreateScoreInfo.
                for(int i = 0; i < GAME_DEFINE.MaxLevel; ++i) {
                    listScoreInfo.Add(new localScoreInfo(0, 0));
                }
                
                SaveScoreInfo();
            }
        }

        public void SaveScoreInfo() {
            using(MemoryStream ms = new MemoryStream()) {
                using(BinaryWriter writer = new BinaryWriter(ms)) {
                    // Writes the row count first as a uint, so the loader knows how many 5-byte
                    // records follow. For example, 3 levels produce 4 + 3 × 5 = 19 bytes of real
                    // data.
                    writer.Write((uint)listScoreInfo.Count);
                    for(int i = 0; i < listScoreInfo.Count; ++i) {
                        writer.Write(listScoreInfo[i].score);
                        // Write(char) uses the writer's UTF-8 encoding. A star point below 128
                        // therefore takes exactly one byte, which is the width LoadScoreInfo reads
                        // back; larger values take more bytes and shift every following record.
                        writer.Write((char)listScoreInfo[i].starPoint);
                    }
                }

                ms.Flush();

                // GetBuffer returns the stream's whole internal array, which can be longer than
                // the data written. The count at the front is what keeps the loader from reading
                // the unused tail.
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, this.localScoreInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey)), DorteRia.Util.DataEncryption.EncryptBytes(ms.GetBuffer(), strEncryptionKey));
            }
        }

        public void UpdateScoreInfo(int level, int score, int starPoint) {
            // Goes through the string overload, so both entry points share the same bounds check
            // and parsing.
            this.UpdateScoreInfo(level.ToString(), score.ToString(), starPoint.ToString());
        }

        /// <summary>
        /// Levels are 1-based, so level 1 writes slot 0. A level above the table size is silently
        /// ignored, and level 0 or below indexes out of range and throws. Only memory changes here;
        /// call SaveScoreInfo to persist.
        /// </summary>
        public void UpdateScoreInfo(string strLevel, string strScore, string strStarPoint) {
            int iLevel = int.Parse(strLevel);
            int iScore = int.Parse(strScore);
            int iStarPoint = int.Parse(strStarPoint);

            if(iLevel > this.listScoreInfo.Count) { return; }

           this. listScoreInfo[iLevel - 1] = new localScoreInfo(iScore, (ushort)iStarPoint);
        }

        /// <summary>
        /// Stores the whole map document encrypted. GetMapXMLString returns it decrypted as raw
        /// text, and IsExistGameInfoAndMapFile tests for this file.
        /// </summary>
        public void SaveMapData(XmlDocument xmlDoc) {
            string strMapInfoPath = Path.Combine(Application.persistentDataPath, this.localMapFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));
            File.WriteAllText(strMapInfoPath, DorteRia.Util.DataEncryption.EncryptString(xmlDoc.OuterXml, strEncryptionKey));
        }

        #region Data로 부터 Parsing
        /// <summary>
        /// Returns null when the file is missing, no encryption key is set, or decryption yields an
        /// empty string. Otherwise it parses the decrypted text, so malformed content makes LoadXml
        /// throw XmlException.
        /// </summary>
        public XmlDocument GetUserInfoXML() {
            if(false == this.IsExistUserInfoXML()) {
                return null;
            }
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return null;
            }

            using(MemoryStream stream = new MemoryStream()) {
                string strLocalFilePath = Path.Combine(Application.persistentDataPath, this.localUserInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

                // 파일읽기
                string strReturnXml = DorteRia.Util.DataEncryption.DecryptString(File.ReadAllText(strLocalFilePath), strEncryptionKey);

                // decrypt
                if(string.IsNullOrEmpty(strReturnXml)) {
                    return null;
                }

                // xml파일로 parsing
                XmlDocument resulDoc = new XmlDocument();
                resulDoc.LoadXml(strReturnXml);

                return resulDoc;
            }
        }

        private bool IsExistUserInfoXML() {
            return File.Exists(Path.Combine(Application.persistentDataPath, this.localUserInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey)));
        }

        /// <summary>
        /// Reads back what SaveLocalGameInfo wrote, so the four emptied sections come back with no
        /// children or attributes. Returns null in the same cases as GetUserInfoXML.
        /// </summary>
        public XmlDocument GetGameInfoXML() {
            if(false == this.IsExistGameInfoXML()) {
                return null;
            }
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return null;
            }

            using(MemoryStream stream = new MemoryStream()) {
                string strLocalFilePath = Path.Combine(Application.persistentDataPath, this.localGameInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

                // 파일읽기
                string strReturnXml = DorteRia.Util.DataEncryption.DecryptString(File.ReadAllText(strLocalFilePath), strEncryptionKey);

                // decrypt
                if(string.IsNullOrEmpty(strReturnXml)) {
                    return null;
                }

                // xml파일로 parsing
                XmlDocument resulDoc = new XmlDocument();
                resulDoc.LoadXml(strReturnXml);

                return resulDoc;
            }
        }
		
		private bool IsExistItemInfoXML() {
            return File.Exists(Path.Combine(Application.persistentDataPath, this.localItemInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey)));
        }
		
		/// <summary>
		/// Returns the ITEMINFO document written by SaveLocalItemInfo, with the same null cases as
		/// GetUserInfoXML.
		/// </summary>
		public XmlDocument GetItemInfoXML() {
            if(false == this.IsExistItemInfoXML()) {
                return null;
            }
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return null;
            }

            using(MemoryStream stream = new MemoryStream()) {
                string strLocalFilePath = Path.Combine(Application.persistentDataPath, this.localItemInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

                // 파일읽기
                string strReturnXml = DorteRia.Util.DataEncryption.DecryptString(File.ReadAllText(strLocalFilePath), strEncryptionKey);

                // decrypt
                if(string.IsNullOrEmpty(strReturnXml)) {
                    return null;
                }

                // xml파일로 parsing
                XmlDocument resulDoc = new XmlDocument();
                resulDoc.LoadXml(strReturnXml);

                return resulDoc;
            }
        }

        private bool IsExistCoinInfoXML() {
            return File.Exists(Path.Combine(Application.persistentDataPath, this.localCoinInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey)));
        }
		
		/// <summary>
		/// Returns the COINPRICEINFO document written by SaveLocalCoinInfo, with the same null
		/// cases as GetUserInfoXML.
		/// </summary>
		public XmlDocument GetCoinInfoXML() {
            if(false == this.IsExistCoinInfoXML()) {
                return null;
            }
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return null;
            }

            using(MemoryStream stream = new MemoryStream()) {
                string strLocalFilePath = Path.Combine(Application.persistentDataPath, this.localCoinInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

                // 파일읽기
                string strReturnXml = DorteRia.Util.DataEncryption.DecryptString(File.ReadAllText(strLocalFilePath), strEncryptionKey);

                // decrypt
                if(string.IsNullOrEmpty(strReturnXml)) {
                    return null;
                }

                // xml파일로 parsing
                XmlDocument resulDoc = new XmlDocument();
                resulDoc.LoadXml(strReturnXml);

                return resulDoc;
            }
        }
		
		private bool IsExistTboxInfoXML() {
            return File.Exists(Path.Combine(Application.persistentDataPath, this.localTboxInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey)));
        }
		
		/// <summary>
		/// Returns the TBOXINFO document, including the nested STARKEYINFO elements, written by
		/// SaveLocalTBOXInfo, with the same null cases as GetUserInfoXML.
		/// </summary>
		public XmlDocument GetTboxInfoXML() {
            if(false == this.IsExistTboxInfoXML()) {
                return null;
            }
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return null;
            }

            using(MemoryStream stream = new MemoryStream()) {
                string strLocalFilePath = Path.Combine(Application.persistentDataPath, this.localTboxInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

                // 파일읽기
                string strReturnXml = DorteRia.Util.DataEncryption.DecryptString(File.ReadAllText(strLocalFilePath), strEncryptionKey);

                // decrypt
                if(string.IsNullOrEmpty(strReturnXml)) {
                    return null;
                }

                // xml파일로 parsing
                XmlDocument resulDoc = new XmlDocument();
                resulDoc.LoadXml(strReturnXml);

                return resulDoc;
            }
        }

        private bool IsExistGameInfoXML() {
            return File.Exists(Path.Combine(Application.persistentDataPath, this.localGameInfoFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey)));
        }

        /// <summary>
        /// Returns the decrypted map text without parsing it, so malformed content passes straight
        /// to the caller. Returns null when the file is missing, no key is set, or decryption
        /// yields an empty string.
        /// </summary>
        public string GetMapXMLString() {
            if(false == this.IsExistMapXML()) {
                return null;
            }
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return null;
            }

            using(MemoryStream stream = new MemoryStream()) {
                string strLocalFilePath = Path.Combine(Application.persistentDataPath, this.localMapFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

                // 파일읽기
                string strReturnXml = DorteRia.Util.DataEncryption.DecryptString(File.ReadAllText(strLocalFilePath), strEncryptionKey);

                // decrypt
                if(string.IsNullOrEmpty(strReturnXml)) {
                    return null;
                }

                return strReturnXml;
            }
        }

        private bool IsExistMapXML() {
            return File.Exists(Path.Combine(Application.persistentDataPath, this.localMapFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey)));
        }

        #endregion		
		
        /// <summary>
        /// Mirrors the uint header at offset 0 of the queue file. The stream and writer below hold
        /// the whole decrypted queue in memory from the first AddLocalPacketData call until
        /// InitLocalPacketStream.
        /// </summary>
        private uint localPacketCount = 0;
        private MemoryStream localPacketMemoryStream = null;
        private BinaryWriter localPacketBinaryWriter = null;

        /// <summary>
        /// Holds at most one pending packet; a new reservation replaces any earlier one that was
        /// not yet saved.
        /// </summary>
        private localPacket reservationLocalPacket = null;

        /// <summary>
        /// Stores the packet, logging its pt when it is not null, then requests the save through
        /// c_xml.LocalSaveObj. Passing null clears the reservation, and the following save then
        /// writes nothing.
        /// </summary>
        public void ReservationLocalPacketData(localPacket o) {
            reservationLocalPacket = o;
            if(reservationLocalPacket != null) {
                Debug.Log("Reserve Local Data : " + reservationLocalPacket.pt);
            }

            c_xml.LocalSaveObj.SaveLocalPacketData();
        }

        /// <summary>
        /// Appends the reserved packet, if there is one, and always clears the reservation, so a
        /// repeated call cannot write the same packet twice.
        /// </summary>
        public void SaveLocalPacketData() {
            if(reservationLocalPacket != null) {
                Debug.Log("save Local Data : " + reservationLocalPacket.pt);
                this.AddLocalPacketData(reservationLocalPacket);
            }

            reservationLocalPacket = null;
        }

        /// <summary>
        /// On the first call after a reset, loads the existing queue file into memory and takes the
        /// count from its first four bytes; a file that decrypts to nothing is deleted and the
        /// queue starts empty. Each call then appends one record (a ushort type code followed by
        /// the packet's fields), rewrites the count at offset 0 and re-encrypts the whole buffer
        /// over the file.
        /// </summary>
        private void AddLocalPacketData(localPacket o) {
            string LocalPacketDataPath = Path.Combine(Application.persistentDataPath, this.localPacketFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

            if(localPacketMemoryStream == null) {
                this.localPacketCount = 0;
                this.localPacketMemoryStream = new MemoryStream();

                if(File.Exists(LocalPacketDataPath) == true) {
                    byte[] buffer = DorteRia.Util.DataEncryption.DecryptBytes(File.ReadAllBytes(LocalPacketDataPath), strEncryptionKey);
                    if(buffer == null || buffer.Length == 0) {
                        // 이전버전 패킷이 저장되었다.
                        File.Delete(LocalPacketDataPath);

                        this.localPacketCount = 0;
                    }
                    else {
                        // After Write, the stream position sits at the end of the loaded data, so
                        // new records are appended after it instead of overwriting it.
                        this.localPacketMemoryStream.Write(buffer, 0, buffer.Length);
                        this.localPacketMemoryStream.Flush();

                        this.localPacketCount = BitConverter.ToUInt32(buffer, 0);
                    }
                }
            }

            if(localPacketMemoryStream != null) {
                int packetLength = 0;

                if(this.localPacketBinaryWriter == null) {
                    this.localPacketBinaryWriter = new BinaryWriter(this.localPacketMemoryStream);
                }

                // On a fresh stream this writes a placeholder uint header at offset 0. It is
                // overwritten with the real count once the record has been added.
                if(this.localPacketCount == 0 || this.localPacketMemoryStream.Position == 0) {
                    this.localPacketBinaryWriter.Write(this.localPacketCount);
                }

                // GetLocalPacketJsonString reads localPacketGamePlay back under
                // PACKET_TYPE_DEFINE.GAMESTART, localPacketGameEnd under GAMEEND and
                // localPacketOpenGate under OPEN_GATE, so the literal codes 45, 1 and 13 must
                // equal those enum values. The written fields must also match its reads: ushort
                // ver, gid, tid, remainmoves and star_point, and uint score.
                if(o is localPacketGamePlay) {
                    localPacketGamePlay packet = o as localPacketGamePlay;

                    this.localPacketBinaryWriter.Write((ushort)45);
                    this.localPacketBinaryWriter.Write(packet.ver);
                    this.localPacketBinaryWriter.Write(packet.gid);
                } else if(o is localPacketGameEnd) {
                    localPacketGameEnd packet = o as localPacketGameEnd;

                    this.localPacketBinaryWriter.Write((ushort)1);
                    this.localPacketBinaryWriter.Write(packet.ver);
                    this.localPacketBinaryWriter.Write(packet.gid);

                    // Stores the result as one byte: 0 only for exactly "success" and 1 for
                    // anything else. On reading, every non-success value therefore comes back as
                    // "fail".
                    int nresult = (packet.result == "success") ? 0 : 1;
                    this.localPacketBinaryWriter.Write((byte)nresult);
                    this.localPacketBinaryWriter.Write(packet.score);
                    this.localPacketBinaryWriter.Write(packet.remainmoves);
                    // Narrows result_reason to ushort, so values outside 0–65535 wrap; for
                    // example, -1 is stored and read back as 65535.
                    this.localPacketBinaryWriter.Write((ushort)packet.result_reason);
                    this.localPacketBinaryWriter.Write(packet.star_point);
                } else if(o is localPacketOpenGate) {
                    localPacketOpenGate packet = o as localPacketOpenGate;

                    this.localPacketBinaryWriter.Write((ushort)13);
                    this.localPacketBinaryWriter.Write(packet.ver);
                    this.localPacketBinaryWriter.Write(packet.tid);
                }

                // Jumps to offset 0 to overwrite the header with the incremented count, then seeks
                // back to the end so the next record appends. For example, a queue holding 2
                // packets has header 2, and after this record the header reads 3.
                this.localPacketBinaryWriter.BaseStream.Position = 0;

                this.localPacketCount++;
                this.localPacketBinaryWriter.Write(this.localPacketCount);

                this.localPacketBinaryWriter.Seek(0, SeekOrigin.End);

                // Copies exactly Length bytes, because GetBuffer's array can be larger than the
                // data actually written.
                packetLength = (int)this.localPacketMemoryStream.Length;
                if(packetLength > 0) {
                    byte[] buffer = new byte[packetLength];
                    Buffer.BlockCopy(this.localPacketMemoryStream.GetBuffer(), 0, buffer, 0, packetLength);

                    File.WriteAllBytes(LocalPacketDataPath, DorteRia.Util.DataEncryption.EncryptBytes(buffer, strEncryptionKey));
                }
            }
        }

        /// <summary>
        /// Returns false without touching the disk when no user key is set. Unlike the readers, it
        /// checks the user key itself rather than the derived encryption key.
        /// </summary>
        public bool IsExistLocalPacketFile() {
            if(strLocalUserKey == null || strLocalUserKey == string.Empty) {
                return false;
            }

            string localPacketDataPath = Path.Combine(Application.persistentDataPath, this.localPacketFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));
            if(File.Exists(localPacketDataPath) == true) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decodes the queue file into packet objects tagged "gs", "ge" or "ot" and serializes the
        /// list with JsonFx's JsonWriter. Returns null with no key, no file, an empty decryption
        /// result, or any unknown type code, so one bad record discards the whole result. It only
        /// reads the file and leaves the in-memory queue untouched.
        /// </summary>
        public string GetLocalPacketJsonString() {
            if(string.IsNullOrEmpty(strEncryptionKey)) {
                return null;
            }

            string LocalPacketDataPath = Path.Combine(Application.persistentDataPath, this.localPacketFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));

            ArrayList localPacketList = new ArrayList();

            if(File.Exists(LocalPacketDataPath) == true) {
                using(MemoryStream stream = new MemoryStream()) {
                    byte[] buffer = DorteRia.Util.DataEncryption.DecryptBytes(File.ReadAllBytes(LocalPacketDataPath), strEncryptionKey);
                    if(buffer == null || buffer.Length == 0) {
                        return null;
                    }

                    stream.Write(buffer, 0, buffer.Length);
                    stream.Flush();
                    stream.Position = 0;
                    using(BinaryReader reader = new BinaryReader(stream)) {
                        reader.BaseStream.Position = 0;

                        // The header count drives the loop; if the data holds fewer records than
                        // the count, a read throws EndOfStreamException.
                        uint touchPacketCount = reader.ReadUInt32();
                        Debug.Log("packetCount = " + touchPacketCount);
                        for(int i = 0; i < touchPacketCount; i++) {
                            int ptype = reader.ReadUInt16();
                            if(ptype == (int)PACKET_TYPE_DEFINE.GAMESTART) {
                                localPacketGamePlay packet = new localPacketGamePlay();
                                packet.pt = "gs";
                                packet.ver = reader.ReadUInt16();
                                packet.gid = reader.ReadUInt16();

                                localPacketList.Add(packet);
                            } else if(ptype == (int)PACKET_TYPE_DEFINE.GAMEEND) {
                                localPacketGameEnd packet = new localPacketGameEnd();
                                packet.pt = "ge";
                                packet.ver = reader.ReadUInt16();
                                packet.gid = reader.ReadUInt16();
                                packet.result = (Convert.ToInt32(reader.ReadByte()) == 0 ? "success" : "fail");
                                packet.score = reader.ReadUInt32();
                                packet.remainmoves = reader.ReadUInt16();
                                packet.result_reason = (int)reader.ReadUInt16();
                                packet.star_point = reader.ReadUInt16();

                                localPacketList.Add(packet);
                            } else if(ptype == (int)PACKET_TYPE_DEFINE.OPEN_GATE) {
                                localPacketOpenGate packet = new localPacketOpenGate();
                                packet.pt = "ot";
                                packet.ver = reader.ReadUInt16();
                                packet.tid = reader.ReadUInt16();

                                localPacketList.Add(packet);
                            } else {
                                Debug.LogWarning("PacketType is invalid : " + ptype);
                                return null;
                            }
                        }

                        string jsonString = JsonWriter.Serialize(localPacketList);
                        return jsonString;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Drops the in-memory queue so that the next AddLocalPacketData reloads from disk, or
        /// starts fresh if the file is gone. The file itself is not touched.
        /// </summary>
        public void InitLocalPacketStream() {
            if(this.localPacketBinaryWriter != null) {
                localPacketBinaryWriter.Close();
                localPacketBinaryWriter = null;
            }

            if(this.localPacketMemoryStream != null) {
                localPacketMemoryStream.Close();
                localPacketMemoryStream.Dispose();
                localPacketMemoryStream = null;
            }

            this.localPacketCount = 0;
        }

        /// <summary>
        /// Deletes the queue file and then resets the in-memory stream, and both steps are needed.
        /// Resetting alone would let the next AddLocalPacketData reload the old packets from disk.
        /// Deleting alone would keep them in memory, and they would be written back with the next
        /// packet.
        /// </summary>
        public void RemoveLocalPacketFile() {
            string localPacketDataPath = Path.Combine(Application.persistentDataPath, this.localPacketFileNameHeader + DorteRia.Util.MD5Data.GetMD5Hash(LocalUserKey));
            if(File.Exists(localPacketDataPath) == true) {
                File.Delete(localPacketDataPath);
            }

            this.InitLocalPacketStream();
        }
    }
}
