/*
 * Holds one downloaded block of station records and lets callers copy it and test two blocks for
 * equality. Records is an ArrayList of groups, each group an ArrayList of DataRecords, as the
 * casts in Compare require. Copy clones only the outer list. Compare checks the scalar header
 * fields first, then walks the groups and their DataRecords in order, stopping at the first
 * difference.
 */
using System;
using System.Collections;

namespace CyveVo
{
    public struct DataBlock_FieldStationRecord
    {
        private String _blockVersion;
        private String _configBlockCRC;
        private String _lastTime;
        private Boolean _moreToCome;
        private Int32 _numChannels;
        private ArrayList _records;
        private Int32 _stationNumber;
        private Int32 _aquaflexSensorLocationID;
        
        
        public String BlockVersion
        {
            get{return this._blockVersion;}
            set{this._blockVersion = value;}
        }

        public String ConfigBlockCRC
        {
            get{return this._configBlockCRC;}
            set{this._configBlockCRC = value;}
        }

        public String LastTime
        {
            get{return this._lastTime;}
            set{this._lastTime = value;}
        }

        /// <summary>
        /// Reads LastTime in the same layout as the field station's time text: five characters of
        /// OLE day number, a separator, then five characters of time. The date is rewritten as
        /// yyyy/MM/dd, the time is appended, and the result is parsed with the current culture. A
        /// null LastTime or one shorter than 11 characters throws, as there is no catch.
        /// </summary>
        public DateTime FormattedLastTime
        {
            get 
            {
                // now convert the string back into a double
               DateTime justDate = DateTime.FromOADate(Convert.ToDouble(this._lastTime.Substring(0, 5)));
                string finalDate = (String.Format("{0:yyyy/MM/dd}", justDate)) +" "+ this._lastTime.Substring(6, 5);
                return Convert.ToDateTime(finalDate);
            }
        }

        public Boolean MoreToCome
        {
            get{return this._moreToCome;}
            set{this._moreToCome = value;}
        }

        public Int32 NumChannels
        {
            get{return this._numChannels;}
            set{this._numChannels = value;}
        }

        public ArrayList Records
        {
            get{return this._records;}
            set{this._records = value;}
        }

        public Int32 StationNumber
        {
            get{return this._stationNumber;}
            set{this._stationNumber = value;}
        }

        public Int32 AquaflexSensorLocationID
        {
            get { return this._aquaflexSensorLocationID; }
            set { this._aquaflexSensorLocationID = value; }
        }


        public DataBlock_FieldStationRecord Copy()
        {
            DataBlock_FieldStationRecord tempFSR = new DataBlock_FieldStationRecord();

            tempFSR._aquaflexSensorLocationID = this._aquaflexSensorLocationID;
            tempFSR._blockVersion = this._blockVersion;
            tempFSR._configBlockCRC = this._configBlockCRC;
            tempFSR._lastTime = this._lastTime;
            tempFSR._moreToCome = this._moreToCome;
            tempFSR._numChannels = this._numChannels;
            // ArrayList.Clone is shallow: the copy gets a new outer list, but the inner group
            // lists and their DataRecords are shared with the original. A null _records throws
            // here.
            tempFSR._records = (ArrayList)this._records.Clone();
            tempFSR._stationNumber = this._stationNumber;

            return tempFSR;
        }

        /// <summary>
        /// LastTime and MoreToCome are not compared. A differing header field or a missing group
        /// gives NOTMATCH. A group or DataRecords of different length gives RECORDCOUNTNOTSAME, and
        /// DataRecords.Compare decides the rest.
        /// </summary>
        public static DataBlock_CompareResult Compare(DataBlock_FieldStationRecord rec1, DataBlock_FieldStationRecord rec2)
        {
            DataBlock_CompareResult result=DataBlock_CompareResult.ISMATCH;

            if (rec1._aquaflexSensorLocationID != rec2._aquaflexSensorLocationID)
            {
                return DataBlock_CompareResult.NOTMATCH;
            }

            // != on strings compares their values, and two nulls count as equal.
            if (rec1._blockVersion != rec2._blockVersion) //strings
            {
                return DataBlock_CompareResult.NOTMATCH;
            }
            if (rec1._configBlockCRC != rec2._configBlockCRC) //strings
            {
                return DataBlock_CompareResult.NOTMATCH;
            }
            if (rec1._numChannels != rec2._numChannels)
            {
                return DataBlock_CompareResult.NOTMATCH;
            }
            if (rec1._stationNumber != rec2._stationNumber)
            {
                return DataBlock_CompareResult.NOTMATCH;
            }

            ArrayList al1;
            ArrayList al2;
            DataRecords dr1;
            DataRecords dr2;

            // Only rec1's groups drive the loop, so groups in rec2 beyond rec1's count are never
            // examined, e.g. 2 groups against 3 can still return ISMATCH.
            for (int i=0; i<rec1._records.Count; i++)
            {
                if (i >= rec2._records.Count)
                {
                    return DataBlock_CompareResult.NOTMATCH;
                }
                al1 = (ArrayList)rec1._records[i];
                al2 = (ArrayList)rec2._records[i];
                if (al1.Count != al2.Count)
                {
                    return DataBlock_CompareResult.RECORDCOUNTNOTSAME;
                }
                for (int c=0;c<al1.Count;c++)
                {
                    if (c > al2.Count)
                    {
                        return DataBlock_CompareResult.NOTMATCH;
                    }

                    dr1 = (DataRecords)al1[c];
                    dr2 = (DataRecords)al2[c];
                    if ((dr1.Records.Length) != (dr2.Records.Length))
                    {
                        return DataBlock_CompareResult.RECORDCOUNTNOTSAME;
                    }
                    if (DataRecords.Compare(dr1, dr2) == false)
                    {
                        return DataBlock_CompareResult.NOTMATCH;
                    }
                }
            }

            return result;
        }
    }
}
