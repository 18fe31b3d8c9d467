/*
 * Feeds station replies straight into SensorDataWorker's protected decoder through a small
 * subclass, with no connection, and checks the decoded fields. Each case passes the reply text
 * together with the command it answers, and the decoder returns 1 when it decodes and 0 when it
 * fails. The data block case builds its block with a computed checksum so the decoder accepts it.
 * The last case checks frmMain's rule for when CRC framing is used.
 */
using System.Collections;
using CyveVo;
using CyveVo.SensorData;
using Xunit;

namespace CyveVo.Tests
{
    /// <summary>
    /// Decodes data blocks as a station sends them, through SensorDataWorker's own decoder.
    /// </summary>
    public class DataBlockDecoderTests
    {
        class Decoder : SensorDataWorker
        {
            public Decoder() : base(false) { }
            /// <summary>
            /// Exposes the protected DecodeDataManager to the tests.
            /// </summary>
            public int Decode(string block, string command) { return DecodeDataManager(block, command); }
        }

        static string WithChecksum(string body)
        {
            int sum = 0;
            foreach (char c in body) sum += c;
            // Appends the sum of the characters mod 256 as two uppercase hex digits; for the body
            // AB, 65 + 66 = 131 gives 83.
            return body + (sum % 256).ToString("X2");
        }

        [Fact]
        public void SensorDataBlockKeepsEachRecordsOwnTimeAndValues()
        {
            // version 00, CRC 1234, station 7, 2 channels; two records of day 0xA2B3 (low byte first)
            string block = WithChecksum("#0034120700" + "02" + "*B3A20A0F" + "E803D007" + "*B3A20B1E" + "0100FFFF" + "!");
            ProgramWindows.Ensure();
            Decoder worker = new Decoder();

            // The block sits between line breaks and is followed by the rest of the reply's text.
            Assert.Equal(1, worker.Decode("\r\n" + block + "\r\nSI.88 007>", "#DA"));

            DataBlock_FieldStationRecord record = worker.GetFieldStationRecordBlock();
            Assert.Equal("3412", record.ConfigBlockCRC);
            Assert.Equal(7, record.StationNumber);
            ArrayList day = (ArrayList)record.Records[0];
            DataRecords first = (DataRecords)day[0];
            DataRecords second = (DataRecords)day[1];
            Assert.Equal(0xA2B3, first.DayInt);
            Assert.Equal(10, first.Hour);
            Assert.Equal(15, first.Min);
            // Values are 16-bit with the low byte first: E803 is 0x03E8 = 1000 and D007 is 0x07D0
            // = 2000.
            Assert.Equal(new[] { 1000, 2000 }, first.Records);
            Assert.Equal(11, second.Hour);
            // 0100 reads as 1 and FFFF as -1, so values are signed.
            Assert.Equal(new[] { 1, -1 }, second.Records);
        }

        [Fact]
        public void StatusLineWithASingleDigitConfigVersionGivesEachField()
        {
            ProgramWindows.Ensure();
            Decoder worker = new Decoder();
            // as the read methods do before they send #DE
            worker.FieldStation = new DataBlock_FieldStation();

            Assert.Equal(1, worker.Decode("\r\n5 12.60 001150 000562 B l 0038E8680639\r\nSI.88 007>", "#DE"));

            DataBlock_FieldStation st = worker.FieldStation;
            Assert.Equal(5, st.ConfigVersion);
            Assert.Equal("12.60", st.BatteryVoltage);
            Assert.Equal(1150, st.AquaflexSN1);
            Assert.Equal(562, st.AquaflexSN2);
            Assert.True(st.BatteryOK);
            Assert.False(st.LoggingStarted);
            Assert.Equal("0038E8680639", st.RadioID);
        }

        [Fact]
        public void RouteReplyWithoutStationIdsFailsAndKeepsNoEarlierList()
        {
            ProgramWindows.Ensure();
            Decoder worker = new Decoder();
            // Two radio IDs, each after a *, give a list of two.
            Assert.Equal(1, worker.Decode("\r\n*0038E8680639*0038E868063A\r\nSI.92>", "#AR"));
            Assert.Equal(2, worker.ActiveFieldStations.Count);

            Assert.Equal(0, worker.Decode("\r\n\r\nSI.92>", "#AR"));
            // A reply with no IDs returns 0 and leaves the list null rather than the earlier two.
            Assert.Null(worker.ActiveFieldStations);
        }

        [Theory]
        [InlineData(39, true, false)]
        [InlineData(40, true, true)]
        [InlineData(40, false, false)]
        public void CrcFramingNeedsBothEnds(int fieldStationMinor, bool baseCapable, bool expected)
        {
            // The cases put the field station threshold between minor 39 and 40, and show that a
            // base station without the capability turns framing off.
            Assert.Equal(expected, frmMain.useCRCcomsMode(fieldStationMinor, baseCapable));
        }
    }
}
