/*
 * Holds one device's configuration in memory, reads it from text lines of hex command bytes, and
 * writes it back in the same form. The constructor gives every setting a default and then loads a
 * default file. LoadConfig splits each line that starts with AA55 into an opcode, a length, data
 * bytes and optional quoted text, and InterpretCommandLine stores these in the matching struct
 * fields. generate_config_cmdlines walks CommandTable and writes the same settings in that line
 * format into config_sb and a fixed file, and LoadConfig can read those lines back. All methods
 * work on the same public fields, so callers may read or change them between calls.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace tov_vista
{
    /// <summary>
    /// Constructing an instance already reads a file relative to the working directory, so its
    /// final values depend on that file as well as on the defaults.
    /// </summary>
    class TOVStruct
    {
        /* Initial strings for default exceptions */
        private string[] EXCEPTION_INIT_STR = {
            "VOID",
            "NOSALE",
            "REFUND",
            "COUPON",
            "PAID OUT",
            "RETURN",
            "CANCEL",
            "NO-SALE",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "Thank You"
            };

        /****************************************************
         * ENUM and STRUCT DEFINITION 
         ****************************************************/
        public struct ExceptionStruct
        {
            /// <summary>
            /// Stored on the wire as one byte: only 1 reads as true, and true is written as 01.
            /// </summary>
            public bool Enable;
            /// <summary>
            /// Text that opcodes 0x20 to 0x2F take from the quoted part of the line; it becomes
            /// null when that line has no quotes, and it is written back between quotes.
            /// </summary>
            public String Str;

            /// <summary>
            /// Each member's numeric value is the byte read from and written to the config line, so
            /// members must keep these values.
            /// </summary>
            public enum StrMatchEnum
            {
                Ignore = 0,
                Match = 1
            };
            public StrMatchEnum StrMatch;

            /// <summary>
            /// Values 0 to 4 are the third data byte of an exception line; the value bytes for the
            /// same exception are in ExceptionValue at the same index.
            /// </summary>
            public enum ValueMatchEnum
            {
                Ignore = 0,
                LessThan = 1,
                GreaterThan = 2,
                NotEqual = 3,
                Equal = 4
            };
            public ValueMatchEnum ValueMatch;
        };

        /* Version 2xx Display Control var */
        public struct DisplayControlStruct
        {
            /// <summary>
            /// Both offsets travel as the two data bytes of opcode 0x02.
            /// </summary>
            public byte xoff;
            public byte yoff;
            /// <summary>
            /// CharIntensity, BackGroundIntensity, BackGroundEnable and CharSize share opcode 0x03,
            /// in that byte order.
            /// </summary>
            public byte CharIntensity;
            public byte BackGroundIntensity;
            /// <summary>
            /// Any nonzero byte reads as true; true is written as 01.
            /// </summary>
            public Boolean BackGroundEnable;
            public enum CharSizeEnum
            {
                Normal = 0,
                Medium = 1,
                Large = 2
            };
            public CharSizeEnum CharSize;
            /// <summary>
            /// Set by opcode 0x04 alone.
            /// </summary>
            public Boolean TransparentEnable;
        };
        
        /* Version 2xx Print Control var */
        public struct PrintControlStruct
        {
            /// <summary>
            /// NumLines through ExceptTimer are data bytes 0 to 4 of opcode 0x11, in the order
            /// NumLines, NumChars, ScrollTimer, ClearTimer, ExceptTimer.
            /// </summary>
            public byte NumLines;
            public byte NumChars;
            public byte MinChars;
            public byte SkipChars;
            public byte ScrollTimer;
            public byte ExceptTimer;
            public byte ClearTimer;
            /// <summary>
            /// These three flags are inverted on the wire: a byte of 00 means true and true is
            /// written back as 00, any other byte means false and is written as 01. Bytes 5, 6 and
            /// 7 carry scroll, clear and except, in that order.
            /// </summary>
            public bool ScrollTimerEnable;
            public bool ExceptTimerEnable;
            public bool ClearTimerEnable;
            /// <summary>
            /// Opcode 0x71; only a byte of 1 sets it.
            /// </summary>
            public bool ForceCarriageReturn;

            public enum FormattingEnum
            {
                None = 0,
                Left = 1,
                Right = 2,
                FitOneLine = 3,
                FitTwoLines = 4
            };
            /// <summary>
            /// Ninth data byte of opcode 0x11.
            /// </summary>
            public FormattingEnum Formatting;
            public enum COM1PortEmulationEnum
            {
                ESC_POS = 0,
                PLAIN_TEXT = 1
            };
            /// <summary>
            /// Set by opcode 0x80; AltCurrency below is set by opcode 0x72.
            /// </summary>
            public COM1PortEmulationEnum COM1PortEmulation;
            public enum AltCurrencyEnum
            {
                Pound = 0,
                Euro = 1,
                Yen = 2
            };
            public AltCurrencyEnum AltCurrency;
        };

        /// <summary>
        /// Alarm 1 settings. Its trigger enums have one member more than Alarm2_Control_Struct's,
        /// so a value of 4 is a member here only.
        /// </summary>
        public struct Alarm1_Control_Struct
        {
            public bool Enable;
            public enum ExceptionTrigEnum
            {
                None = 0,
                Any = 1,
                FirstHalf = 2,
                SecondHalf = 3,
                Drawer = 4
            };
            public ExceptionTrigEnum ExceptionTrig;
            public enum ContactTrigEnum
            {
                None = 0,
                Any = 1,
                Input1 = 2,
                Input2 = 3,
                Input1_Drawer = 4
            };
            public ContactTrigEnum ContactTrig;
            public enum ContactTypeEnum
            {
                Close = 0,
                Open = 1
            };
            /// <summary>
            /// ContactType is not part of opcode 0x30; it comes from the first byte of opcode 0x40.
            /// </summary>
            public ContactTypeEnum ContactType;
            public enum AlarmOutputEnum
            {
                PullLow = 0,
                Off = 1
            };
            public AlarmOutputEnum AlarmOutput;
            /// <summary>
            /// Byte 4 of opcode 0x30.
            /// </summary>
            public byte AlarmActivationTime;
            /// <summary>
            /// Set by opcode 0x31 alone, not by the alarm line.
            /// </summary>
            public byte DrawerOpeningTime;
        };
        /// <summary>
        /// Alarm 2 takes bytes 5 to 9 of opcode 0x30 and the second byte of opcode 0x40.
        /// </summary>
        public struct Alarm2_Control_Struct
        {
            public bool Enable;
            public enum ExceptionTrigEnum
            {
                None = 0,
                Any = 1,
                FirstHalf = 2,
                SecondHalf = 3
            };
            public ExceptionTrigEnum ExceptionTrig;
            public enum ContactTrigEnum
            {
                None = 0,
                Any = 1,
                Input1 = 2,
                Input2 = 3
            };
            public ContactTrigEnum ContactTrig;
            public enum ContactTypeEnum
            {
                Close = 0,
                Open = 1
            };
            public ContactTypeEnum ContactType;
            public enum AlarmOutputEnum
            {
                PullLow = 0,
                Off = 1
            };
            public AlarmOutputEnum AlarmOutput;
            public byte AlarmActivationTime;
        };

        /// <summary>
        /// Settings of the first serial port, filled from opcode 0x50. Its two bytes pack baud, a
        /// parity code, software flow and a line control flag into nibbles.
        /// </summary>
        public struct POSCom1_Struct
        {
            public enum BaudEnum
            {
                bps2400 = 0,
                bps4800 = 1,
                bps9600 = 2,
                bps14400 = 3,
                bps19200 = 4,
                bps28800 = 5,
                bps38400 = 6,
                bps57600 = 7,
                bps115200 = 8,
                /// <summary>
                /// Never written as 9. generate_config_cmdlines encodes it as baud 0x02 with 0x10
                /// in the second byte, and reading a line control nibble of 1 gives it back.
                /// </summary>
                bps9600_auto = 9
            };
            public BaudEnum Baud;
            public enum DataBitsEnum
            {
                bit7 = 0,
                bit8 = 1
            };
            /// <summary>
            /// No data bit field exists on the wire; the parity nibble implies the width. With
            /// Parity None no width is written, so it reads back as bit8 even when bit7 was set, as
            /// it is by default.
            /// </summary>
            public DataBitsEnum DataBits;
            public enum ParityEnum
            {
                None = 0,
                OddEven = 1
            };
            public ParityEnum Parity;
            public enum HWFlowControlEnum
            {
                None = 0,
                RTS_DTR = 1
            };
            /// <summary>
            /// Opcode 0x50 resets this to None every time, and the writer does not encode it.
            /// </summary>
            public HWFlowControlEnum HWFlowControl;
            public enum SWFlowControlEnum
            {
                None = 0,
                XOnXOff = 1
            };
            public SWFlowControlEnum SWFlowControl;
        };
        /// <summary>
        /// Settings of the second serial port, from opcode 0x60.
        /// </summary>
        public struct ProgCom2_Struct
        {
            /// <summary>
            /// The members have no explicit values, so they count from 0 and match the first nine
            /// members of POSCom1_Struct.BaudEnum. Inserting a member shifts every later byte.
            /// </summary>
            public enum BaudEnum
            {
                bps2400,
                bps4800,
                bps9600,
                bps14400,
                bps19200,
                bps28800,
                bps38400,
                bps57600,
                bps115200
            };
            public BaudEnum Baud;
            public enum ParityEnum
            {
                None = 0,
                OddEven = 1
            };
            public ParityEnum Parity;
            public enum SWFlowControlEnum
            {
                None = 0,
                XOnXOff = 1
            };
            public SWFlowControlEnum SWFlowControl;
        };

        /// <summary>
        /// Both bytes of opcode 0x90, in this order.
        /// </summary>
        public struct LogStruct
        {
            public enum MemLogTypeEnum
            {
                None = 0,
                Exception = 1,
                Transaction = 2
            };
            public MemLogTypeEnum MemLogType;
            public enum PCLogTypeEnum
            {
                None = 0,
                Exception = 1,
                Transaction = 2
            };
            public PCLogTypeEnum PCLogType;
        };

        public struct TOVInfoStruct
        {
            /// <summary>
            /// Two bytes, high byte first, on opcode 0x14: 01 02 gives 258.
            /// </summary>
            public UInt16 ID;
            /// <summary>
            /// Quoted text of opcode 0x12; null if that line had no quotes.
            /// </summary>
            public String StartupString;
            /// <summary>
            /// Index into BuzzerVolumeTable, so 0 to 7; the default 7 selects 64.
            /// </summary>
            public byte BuzzerVolumeIndex;
        };

        /****************************************************
         *410 Config String Local Variable Declaration
         ****************************************************/

        public int loadcfg_error_count;
        /// <summary>
        /// Each group below is filled first by the constructor defaults and then overwritten by any
        /// config line that carries its opcode.
        /// </summary>
        public DisplayControlStruct DisplayControl;
        public PrintControlStruct PrintControl;
        public Alarm1_Control_Struct Alarm1_Control;
        public Alarm2_Control_Struct Alarm2_Control;
        public POSCom1_Struct POSCom1;
        public ProgCom2_Struct ProgCom2;
        public LogStruct Log;
        public TOVInfoStruct TOVInfo;

        /// <summary>
        /// Cleared and rebuilt by each generate_config_cmdlines call, and kept afterwards.
        /// </summary>
        public StringBuilder config_sb = new StringBuilder();
        /// <summary>
        /// Sixteen slots, indexed by the low nibble of opcodes 0x20 to 0x2F and by the order of the
        /// Exception String entries in CommandTable.
        /// </summary>
        public ExceptionStruct [] Exception = new ExceptionStruct [16] ;
        /// <summary>
        /// Four packed decimal bytes per exception. The constructor must allocate every inner
        /// array, because opcode 0x20 writes into them and Convert_bcd6_to_float_value reads all
        /// sixteen.
        /// </summary>
        public byte[][] ExceptionValue = new byte[16][];
        /// <summary>
        /// Set from ExceptionValue only by Convert_bcd6_to_float_value, which LoadConfig calls
        /// after each load; it goes stale if ExceptionValue is changed another way.
        /// </summary>
        public double[] fExceptionValue = new double[16];
        /// <summary>
        /// Maps BuzzerVolumeIndex to the byte written for opcode 0x70; after the leading 0 the
        /// entries double from 1 up to 64.
        /// </summary>
        public byte[] BuzzerVolumeTable = { 0, 1, 2, 4, 8, 16, 32, 64 };
        public byte[] CmdDataBuffer = new byte[100];

        /// <summary>
        /// One known command: OpStr selects the writer branch in generate_config_cmdlines, and
        /// OpCode and Length are printed as the first two hex bytes of its line.
        /// </summary>
        public struct CmdStruct
        {
            public String OpStr;
            public byte OpCode;
            /// <summary>
            /// Count written into the line; the reader takes this many hex pairs but stops early at
            /// a quote, so for quoted commands it is larger than the bytes before the quote.
            /// </summary>
            public byte Length;
        };

        /// <summary>
        /// The order here is the order of entries in the generated file. Exception String1 to 16
        /// must stay consecutive and ascending, because the writer takes their data by a running
        /// count.
        /// </summary>
        public CmdStruct[] CommandTable = new CmdStruct[]
        {
            new CmdStruct { OpCode = 0x02, Length = 0x02, OpStr = "Display Offset"},
            new CmdStruct { OpCode = 0x03, Length = 0x04, OpStr = "Display Attribute"},
            new CmdStruct { OpCode = 0x04, Length = 0x01, OpStr = "Transparent Text"},

            new CmdStruct { OpCode = 0x11, Length = 0x09, OpStr = "Print Control"},
            new CmdStruct { OpCode = 0x12, Length = 0x18, OpStr = "Device Startup String"},
            new CmdStruct { OpCode = 0x13, Length = 0x01, OpStr = "Skip Chars"},
            new CmdStruct { OpCode = 0x14, Length = 0x02, OpStr = "Device ID"},

            new CmdStruct { OpCode = 0x20, Length = 0x13, OpStr = "Exception String1"},
            new CmdStruct { OpCode = 0x21, Length = 0x13, OpStr = "Exception String2"},
            new CmdStruct { OpCode = 0x22, Length = 0x13, OpStr = "Exception String3"},
            new CmdStruct { OpCode = 0x23, Length = 0x13, OpStr = "Exception String4"},
            new CmdStruct { OpCode = 0x24, Length = 0x13, OpStr = "Exception String5"},
            new CmdStruct { OpCode = 0x25, Length = 0x13, OpStr = "Exception String6"},
            new CmdStruct { OpCode = 0x26, Length = 0x13, OpStr = "Exception String7"},
            new CmdStruct { OpCode = 0x27, Length = 0x13, OpStr = "Exception String8"},
            new CmdStruct { OpCode = 0x28, Length = 0x13, OpStr = "Exception String9"},
            new CmdStruct { OpCode = 0x29, Length = 0x13, OpStr = "Exception String10"},
            new CmdStruct { OpCode = 0x2A, Length = 0x13, OpStr = "Exception String11"},
            new CmdStruct { OpCode = 0x2B, Length = 0x13, OpStr = "Exception String12"},
            new CmdStruct { OpCode = 0x2C, Length = 0x13, OpStr = "Exception String13"},
            new CmdStruct { OpCode = 0x2D, Length = 0x13, OpStr = "Exception String14"},
            new CmdStruct { OpCode = 0x2E, Length = 0x13, OpStr = "Exception String15"},
            new CmdStruct { OpCode = 0x2F, Length = 0x13, OpStr = "Exception String16"},

            new CmdStruct { OpCode = 0x30, Length = 0x0A, OpStr = "Alarm 1 & 2"},
            new CmdStruct { OpCode = 0x31, Length = 0x01, OpStr = "Drawer Time"},

            new CmdStruct { OpCode = 0x40, Length = 0x02, OpStr = "Input Trigger"},

            new CmdStruct { OpCode = 0x50, Length = 0x02, OpStr = "COM1_ECR"},
            new CmdStruct { OpCode = 0x60, Length = 0x02, OpStr = "COM2_PROG"},

            new CmdStruct { OpCode = 0x70, Length = 0x01, OpStr = "Buzzer Volume"},
            new CmdStruct { OpCode = 0x71, Length = 0x01, OpStr = "Force Carriage Return"},
            new CmdStruct { OpCode = 0x72, Length = 0x01, OpStr = "Alt-Currency"},
            new CmdStruct { OpCode = 0x73, Length = 0x01, OpStr = "Minimum Chars"},

            new CmdStruct { OpCode = 0x80, Length = 0x01, OpStr = "Printer Emulation"},

            /* New command for version 228 */
            new CmdStruct { OpCode = 0x90, Length = 0x02, OpStr = "Memory Logging & Com2 Printing"},

            new CmdStruct { OpCode = 0xA0, Length = 0x06, OpStr = "Set Time"},
            new CmdStruct { OpCode = 0xA1, Length = 0x00, OpStr = "Get Time"},

            new CmdStruct { OpCode = 0xF0, Length = 0x00, OpStr = "Upload Config"}
        };

        
        /****************************************************
         * 410 Config String Function Declaration
         ****************************************************/
        public TOVStruct()
        {
            /* Display Control Initial Value */
            DisplayControl.xoff = 21;
            // Every field gets a value here before the default file is read, so a file that sets
            // only some opcodes leaves the rest at these values.
            DisplayControl.yoff = 58;
            DisplayControl.CharIntensity = 7;
            DisplayControl.BackGroundIntensity = 2;
            DisplayControl.BackGroundEnable = true;
            DisplayControl.CharSize = TOVStruct.DisplayControlStruct.CharSizeEnum.Normal;
            DisplayControl.TransparentEnable = true;

            /* Print Control Initial Value */
            PrintControl.NumLines = 10;
            PrintControl.NumChars = 40;
            PrintControl.MinChars = 0;
            PrintControl.SkipChars = 0;
            PrintControl.ScrollTimer = 2;
            PrintControl.ExceptTimer = 19;
            PrintControl.ClearTimer = 156;
            PrintControl.ScrollTimerEnable = false;
            PrintControl.ExceptTimerEnable = false;
            PrintControl.ClearTimerEnable = true;
            PrintControl.ForceCarriageReturn = true;
            PrintControl.Formatting = TOVStruct.PrintControlStruct.FormattingEnum.FitOneLine;
            PrintControl.COM1PortEmulation = TOVStruct.PrintControlStruct.COM1PortEmulationEnum.ESC_POS;
            PrintControl.AltCurrency = TOVStruct.PrintControlStruct.AltCurrencyEnum.Pound;
    
            // All sixteen exceptions start enabled, with string matching, their default text and
            // zeroed value bytes, so an fExceptionValue of 0 agrees with them without a
            // conversion.
            for (int i = 0; i < 16; i++)
            {
                Exception[i].Enable = true;
                Exception[i].StrMatch = TOVStruct.ExceptionStruct.StrMatchEnum.Match;
                Exception[i].ValueMatch = TOVStruct.ExceptionStruct.ValueMatchEnum.Ignore;
                Exception[i].Str = EXCEPTION_INIT_STR[i];
                ExceptionValue[i] = new byte[4];
                fExceptionValue[i] = 0;
            }

            // This second pass turns off slots 8 to 15, so by default only the first eight are
            // active; slot 15 keeps its text but is disabled.
            for (int i = 8; i < 16; i++)
            {
                Exception[i].Enable = false;
                Exception[i].StrMatch = TOVStruct.ExceptionStruct.StrMatchEnum.Ignore;
            }

            TOVInfo.StartupString = "iTIVO-HD";
            TOVInfo.ID = 1;
            TOVInfo.BuzzerVolumeIndex = 7;

            Alarm1_Control.Enable = true;
            Alarm1_Control.ExceptionTrig = TOVStruct.Alarm1_Control_Struct.ExceptionTrigEnum.Any;
            Alarm1_Control.ContactType = TOVStruct.Alarm1_Control_Struct.ContactTypeEnum.Close;
            Alarm1_Control.ContactTrig = TOVStruct.Alarm1_Control_Struct.ContactTrigEnum.Any;
            Alarm1_Control.AlarmOutput = TOVStruct.Alarm1_Control_Struct.AlarmOutputEnum.PullLow;
            Alarm1_Control.AlarmActivationTime = 8;
            Alarm1_Control.DrawerOpeningTime = 30;

            Alarm2_Control.Enable = false;
            Alarm2_Control.ExceptionTrig = TOVStruct.Alarm2_Control_Struct.ExceptionTrigEnum.SecondHalf;
            Alarm2_Control.ContactType = TOVStruct.Alarm2_Control_Struct.ContactTypeEnum.Close;
            Alarm2_Control.ContactTrig = TOVStruct.Alarm2_Control_Struct.ContactTrigEnum.Input2;
            Alarm2_Control.AlarmOutput = TOVStruct.Alarm2_Control_Struct.AlarmOutputEnum.PullLow;
            Alarm2_Control.AlarmActivationTime = 8;

            POSCom1.Baud = TOVStruct.POSCom1_Struct.BaudEnum.bps9600;
            POSCom1.DataBits = TOVStruct.POSCom1_Struct.DataBitsEnum.bit7;
            POSCom1.Parity = TOVStruct.POSCom1_Struct.ParityEnum.None;
            POSCom1.HWFlowControl = TOVStruct.POSCom1_Struct.HWFlowControlEnum.None;
            POSCom1.SWFlowControl = TOVStruct.POSCom1_Struct.SWFlowControlEnum.None;

            ProgCom2.Baud = TOVStruct.ProgCom2_Struct.BaudEnum.bps9600;
            ProgCom2.Parity = TOVStruct.ProgCom2_Struct.ParityEnum.None;
            ProgCom2.SWFlowControl = TOVStruct.ProgCom2_Struct.SWFlowControlEnum.XOnXOff;
            
            // After these defaults the constructor reads the default config file. If that file is
            // missing, LoadConfigFile returns -1, the return value is not checked, and the
            // defaults stand.
            Log.MemLogType = TOVStruct.LogStruct.MemLogTypeEnum.None;
            Log.PCLogType = TOVStruct.LogStruct.PCLogTypeEnum.None;

            /* Load Default Config File */
            LoadConfigFile(".\\datafiles\\cfg_default.txt");
        }
 
        /// <summary>
        /// Returns -1 when the file does not exist; otherwise it returns the count from LoadConfig,
        /// which also closes the reader opened here.
        /// </summary>
        public int LoadConfigFile(String filename)
        {
            /* Read config from file */
            FileInfo fileinfo = new FileInfo(filename);
            if (fileinfo.Exists == false)
                return -1;

            StreamReader readfile = new StreamReader(filename);
            return LoadConfig(readfile);
        }

        /// <summary>
        /// Reads every line of the reader, applies each AA55 command and returns how many were
        /// accepted. Rejected or failing lines are counted in loadcfg_error_count, which is reset
        /// first. Settings not named in the input keep their current values.
        /// </summary>
        public int LoadConfig(StreamReader readfile)
        {
            int loadcfg_count = 0;
            loadcfg_error_count = 0;

            string line;
            while ((line = readfile.ReadLine()) != null)
            {
                String nospace_line;
                String quoted_str;
                int index = 0;
                // A new zeroed buffer for each line, so bytes beyond those the line gives reach
                // InterpretCommandLine as 0, and nothing carries over from the previous line.
                byte[] inputvalue = new byte[100];
                byte opcode;
                byte inputvalue_len;
                String tmp_str = null;

                quoted_str = null;

                // Spaces are removed so hex pairs can be read by fixed position. Example: AA55 02
                // 02 15 3A FF... becomes AA550202153AFF..., giving opcode 0x02, length 2 and bytes
                // 0x15 and 0x3A, which set xoff 21 and yoff 58.
                nospace_line = line.Replace(" ", "");
                if (nospace_line.Length >= 4)
                {
                    // Case-insensitive prefix test. Header lines, such as the // lines and the
                    // total line written by generate_config_cmdlines, fail it and are skipped
                    // without being counted.
                    if (String.Compare(nospace_line.Substring(0, 4), "AA55", true) == 0)
                    {
                        try
                        {
                            // Quoted text is taken from the raw line before spaces are stripped, so
                            // spaces inside the quotes are kept. An opening quote with no closing
                            // quote makes Substring throw, and the line is counted as an error.
                            index = line.IndexOf("\"");
                            if (index != -1)
                            {
                                index++;
                                quoted_str = line.Substring(index, line.IndexOf("\"", index) - index);
                            }

                            // Opcode and length are the two hex pairs right after AA55, at
                            // positions 4 and 6 of the stripped line.
                            tmp_str = nospace_line.Substring(4, 2);
                            opcode = System.Convert.ToByte(tmp_str, 16);
                            tmp_str = nospace_line.Substring(6, 2);
                            inputvalue_len = System.Convert.ToByte(tmp_str, 16);

                            int i;
                            // Exactly inputvalue_len pairs are read, so the FF padding of
                            // generated lines is never reached. A line shorter than its length
                            // takes FF as data, reaching the XX padding throws FormatException,
                            // and running out of characters throws another exception that counts
                            // as an error.
                            for (i = 0; i < inputvalue_len; i++)
                            {
                                // A quote ends the data bytes early: exception lines give 7 of
                                // their 0x13 bytes and the startup string line gives none of its
                                // 0x18, the rest being the quoted text.
                                if (nospace_line[8 + i * 2] != '"')
                                {
                                    tmp_str = nospace_line.Substring(8 + i * 2, 2);
                                    inputvalue[i] = System.Convert.ToByte(tmp_str, 16);
                                }
                                else
                                {
                                    /* we reached the end of the byte data part */
                                    break;
                                }
                            }

                            // Opcodes with no case make this false and are counted as errors.
                            if (InterpretCommandLine(opcode, inputvalue, quoted_str) == true)
                            {
                                loadcfg_count++;
                            }
                            else
                            {
                                loadcfg_error_count++;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A FormatException, raised by non-hex text where a pair was expected,
                            // drops the line without counting it either way; any other failure
                            // counts as an error.
                            if (ex is FormatException)
                            {
                                /* This is to exclude any enter that the user may have put in to the AAs */
                            }
                            else
                            {
                                loadcfg_error_count++;
                            }
                        }
                    }
                }
            }
            // Rebuilds the values for all sixteen exceptions, even when no exception line was
            // read.
            Convert_bcd6_to_float_value();
            // The reader passed in is closed here, so the caller must not use it after LoadConfig
            // returns.
            readfile.Dispose();

            // Only accepted lines are counted; errors must be read from loadcfg_error_count.
            return loadcfg_count;
        }

        /// <summary>
        /// Applies one parsed command to the fields and returns false only when the opcode has no
        /// case. Data bytes are taken at fixed positions without checking how many the line gave,
        /// and enum fields take the byte by a cast, so a value outside an enum is stored unchanged.
        /// </summary>
        private Boolean InterpretCommandLine(byte cmd, byte[] indat, string str)
        {
            int index;
            byte baudrate, parity, swflow, linecontrol;
            byte tmp_cmd = cmd;

            // The sixteen exception opcodes share one case; the original opcode stays in tmp_cmd
            // so that its low nibble can pick the slot.
            if (cmd >= 0x20 && cmd <= 0x2F)
            {
                cmd = 0x20;
            }

            switch (cmd)
            {
                case 0x02:
                    DisplayControl.xoff = indat[0];
                    DisplayControl.yoff = indat[1];
                    break;
                case 0x03:
                    DisplayControl.CharIntensity = indat[0];
                    DisplayControl.BackGroundIntensity = indat[1];
                    if (indat[2] > 0)
                        DisplayControl.BackGroundEnable = true;
                    else
                        DisplayControl.BackGroundEnable = false;

                    DisplayControl.CharSize = (TOVStruct.DisplayControlStruct.CharSizeEnum)indat[3];
                    break;
                case 0x04:
                    if (indat[0] > 0)
                        DisplayControl.TransparentEnable = true;
                    else
                        DisplayControl.TransparentEnable = false;

                    break;
                /* Print Control */
                case 0x11:
                    PrintControl.NumLines = indat[0];
                    PrintControl.NumChars = indat[1];
                    PrintControl.ScrollTimer = indat[2];
                    PrintControl.ClearTimer = indat[3];
                    PrintControl.ExceptTimer = indat[4];
                    
                    PrintControl.ScrollTimerEnable = (indat[5] == 0);
                    PrintControl.ClearTimerEnable = (indat[6] == 0);
                    PrintControl.ExceptTimerEnable = (indat[7] == 0);
                    PrintControl.Formatting = (TOVStruct.PrintControlStruct.FormattingEnum)indat[8];
                    break;
                case 0x13:
                    PrintControl.SkipChars = indat[0];
                    break;
                case 0x73:
                    PrintControl.MinChars = indat[0];
                    break;
                case 0x71:
                    PrintControl.ForceCarriageReturn = (indat[0] == 1) ;
                    break;
                case 0x72:
                    PrintControl.AltCurrency = (TOVStruct.PrintControlStruct.AltCurrencyEnum)indat[0];
                    break;
                /* Printer Emulation */
                case 0x80:
                    PrintControl.COM1PortEmulation = (TOVStruct.PrintControlStruct.COM1PortEmulationEnum)indat[0];
                    break;
                /* Exception Strings */
                case 0x20:
                    // Example: opcode 0x2A gives slot 10, which is written back as Exception
                    // String11.
                    index = 0x0F & tmp_cmd;
                    Exception[index].Enable = (indat[0] == 1);
                    Exception[index].StrMatch = (TOVStruct.ExceptionStruct.StrMatchEnum)indat[1];
                    Exception[index].ValueMatch = (TOVStruct.ExceptionStruct.ValueMatchEnum)indat[2];
                    // Four packed decimal value bytes, converted to fExceptionValue only at the
                    // end of LoadConfig.
                    ExceptionValue[index][0] = indat[3];
                    ExceptionValue[index][1] = indat[4];
                    ExceptionValue[index][2] = indat[5];
                    ExceptionValue[index][3] = indat[6];
                    Exception[index].Str = str;
                    break;
                case 0x30:
                    // The first five bytes configure alarm 1 and the last five alarm 2, in the
                    // same field order; ContactType and the drawer time come from other opcodes.
                    Alarm1_Control.Enable = (indat[0] == 1);
                    Alarm1_Control.ExceptionTrig = (TOVStruct.Alarm1_Control_Struct.ExceptionTrigEnum)indat[1];
                    Alarm1_Control.ContactTrig = (TOVStruct.Alarm1_Control_Struct.ContactTrigEnum)indat[2];
                    Alarm1_Control.AlarmOutput = (TOVStruct.Alarm1_Control_Struct.AlarmOutputEnum)indat[3];
                    Alarm1_Control.AlarmActivationTime = indat[4];

                    Alarm2_Control.Enable = (indat[5] == 1);
                    Alarm2_Control.ExceptionTrig = (TOVStruct.Alarm2_Control_Struct.ExceptionTrigEnum)indat[6];
                    Alarm2_Control.ContactTrig = (TOVStruct.Alarm2_Control_Struct.ContactTrigEnum)indat[7];
                    Alarm2_Control.AlarmOutput = (TOVStruct.Alarm2_Control_Struct.AlarmOutputEnum)indat[8];
                    Alarm2_Control.AlarmActivationTime = indat[9];
                    break;
                case 0x31:
                    Alarm1_Control.DrawerOpeningTime = indat[0];
                    break;
                case 0x40:
                    // Both contact types come from this one opcode: byte 0 for alarm 1 and byte 1
                    // for alarm 2.
                    Alarm1_Control.ContactType = (TOVStruct.Alarm1_Control_Struct.ContactTypeEnum)indat[0];
                    Alarm2_Control.ContactType = (TOVStruct.Alarm2_Control_Struct.ContactTypeEnum)indat[1];
                    break;
                /* POSCom1 Port Setting Command */
                case 0x50:
                    // indat[0] holds the baud index in its low nibble and a parity code in its
                    // high nibble; indat[1] holds software flow low and line control high.
                    // Example: 0x22 0x00 gives baud index 2, parity code 2, no flow and no line
                    // control.
                    baudrate = (byte)(indat[0] & 0x0F);
                    parity = (byte)((indat[0] & 0xF0) >> 4);
                    swflow = (byte)(indat[1] & 0x0F);
                    linecontrol = (byte)((indat[1] & 0xF0) >> 4);

                    POSCom1.Baud = (TOVStruct.POSCom1_Struct.BaudEnum)baudrate;
                    POSCom1.SWFlowControl = (TOVStruct.POSCom1_Struct.SWFlowControlEnum) swflow;
                    // A line control nibble of 1 replaces whatever baud index was given with
                    // bps9600_auto.
                    if (linecontrol == 1)
                        POSCom1.Baud = TOVStruct.POSCom1_Struct.BaudEnum.bps9600_auto;

                    // Parity code 1 means parity with 8 data bits and code 2 means parity with 7;
                    // any other code, 0 included, means no parity and 8 bits. The example 0x22
                    // 0x00 yields bps9600, OddEven and bit7.
                    if (parity == 0x01)
                    {
                        POSCom1.Parity = TOVStruct.POSCom1_Struct.ParityEnum.OddEven;
                        POSCom1.DataBits = TOVStruct.POSCom1_Struct.DataBitsEnum.bit8;
                    }
                    else if (parity == 0x02)
                    {
                        POSCom1.Parity = TOVStruct.POSCom1_Struct.ParityEnum.OddEven;
                        POSCom1.DataBits = TOVStruct.POSCom1_Struct.DataBitsEnum.bit7;
                    }
                    else
                    {
                        POSCom1.Parity = TOVStruct.POSCom1_Struct.ParityEnum.None;
                        POSCom1.DataBits = TOVStruct.POSCom1_Struct.DataBitsEnum.bit8;
                    }

                    POSCom1.HWFlowControl = TOVStruct.POSCom1_Struct.HWFlowControlEnum.None;
                    break;
                /* ProgCom2 Port Setting Command */
                case 0x60:
                    // Same nibble layout as opcode 0x50 without line control, but the parity
                    // nibble is cast straight to the enum, where only 0 and 1 are members.
                    baudrate = (byte)(indat[0] & 0x0F);
                    parity = (byte)((indat[0] & 0xF0) >> 4);
                    swflow = (byte)(indat[1] & 0x0F);
                    ProgCom2.Baud = (TOVStruct.ProgCom2_Struct.BaudEnum)baudrate;
                    ProgCom2.SWFlowControl = (TOVStruct.ProgCom2_Struct.SWFlowControlEnum) swflow;
                    ProgCom2.Parity = (TOVStruct.ProgCom2_Struct.ParityEnum) parity;
                    break;
                case 0x12:
                    TOVInfo.StartupString = str;
                    break;
                case 0x14:
                    TOVInfo.ID = (UInt16)((indat[0] * 256) + indat[1]);
                    break;
                case 0x70:
                    // The raw byte is bucketed into the index of the largest BuzzerVolumeTable
                    // entry not above it. Example: 20 gives index 5 (table value 16). Writing then
                    // emits 16, not 20.
                    if (indat[0] < 1)
                        TOVInfo.BuzzerVolumeIndex = 0;
                    else if (indat[0] < 2)
                        TOVInfo.BuzzerVolumeIndex = 1;
                    else if (indat[0] < 4)
                        TOVInfo.BuzzerVolumeIndex = 2;
                    else if (indat[0] < 8)
                        TOVInfo.BuzzerVolumeIndex = 3;
                    else if (indat[0] < 16)
                        TOVInfo.BuzzerVolumeIndex = 4;
                    else if (indat[0] < 32)
                        TOVInfo.BuzzerVolumeIndex = 5;
                    else if (indat[0] < 64)
                        TOVInfo.BuzzerVolumeIndex = 6;
                    else
                        TOVInfo.BuzzerVolumeIndex = 7;

                    break;
                case 0x90:
                    Log.MemLogType = (TOVStruct.LogStruct.MemLogTypeEnum)indat[0];
                    Log.PCLogType = (TOVStruct.LogStruct.PCLogTypeEnum)indat[1];
                    break;

                // Opcodes 0xA0, 0xA1 and 0xF0 are listed in CommandTable but have no case in this
                // switch, so they end here along with any unknown opcode.
                default:
                    return false;

            }
            return true;
        }

        /* Generate Config Command Lines */
        public Boolean generate_config_cmdlines()
        {
            // Every command line is this prefix, then the opcode and length, the data, and this
            // padding. LoadConfig reads only as many data pairs as the length gives, so the
            // padding is not parsed on reload.
            String linePrefix = "AA55 ";
            String linePadding = " FFXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";

            // Cleared first, so repeated calls do not accumulate text.
            config_sb.Clear();

            String tmpstr;
            // opCount numbers the entries and gives the total line; exceptionCount walks the
            // Exception arrays in table order.
            int opCount = 0, exceptionCount = 0;
            byte n1, n2;
            foreach (CmdStruct cmd in CommandTable)
            {
                opCount++;

                // Branches are chosen by the OpStr text, so renaming an entry in CommandTable
                // without renaming its case sends it to default and drops it from the file.
                switch (cmd.OpStr)
                {
                    case "Display Offset":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + Environment.NewLine).Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        // Each entry produces a header line of the form // n.Name, then the
                        // command line and a blank line. With the defaults this line reads AA55 02
                        // 02 15 3A followed by the padding.
                        tmpstr = String.Format("{0:X2} {1:X2}", DisplayControl.xoff, DisplayControl.yoff);
                        config_sb.Append(tmpstr).Append(linePadding + Environment.NewLine + Environment.NewLine);
                        break;
                    case "Display Attribute":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2} {1:X2} {2:X2} {3:X2}", 
                            DisplayControl.CharIntensity, 
                            DisplayControl.BackGroundIntensity, 
                            DisplayControl.BackGroundEnable ? 1 : 0, 
                            (byte)DisplayControl.CharSize);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Transparent Text":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2}", DisplayControl.TransparentEnable ? 1 : 0);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Print Control":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        // The enable flags are written inverted, 00 for true, matching how opcode
                        // 0x11 is read.
                        tmpstr = String.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2} {8:X2}",
                            PrintControl.NumLines,
                            PrintControl.NumChars,
                            PrintControl.ScrollTimer,
                            PrintControl.ClearTimer,
                            PrintControl.ExceptTimer,
                            PrintControl.ScrollTimerEnable ? 0 : 1,
                            PrintControl.ClearTimerEnable ? 0 : 1,
                            PrintControl.ExceptTimerEnable ? 0 : 1,
                            (byte)PrintControl.Formatting);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Device Startup String":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        // The startup text is written only as a quoted string; on reload the quote
                        // stops the byte loop right after the length.
                        tmpstr = "\"" + TOVInfo.StartupString + "\"";
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Skip Chars":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2}", PrintControl.SkipChars);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Device ID":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        // High byte first, so ID 258 is written as 01 02.
                        tmpstr = String.Format("{0:X2} {1:X2}", (byte)(TOVInfo.ID >> 8), (byte)TOVInfo.ID);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Alarm 1 & 2":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        // Ten bytes, in the order in which opcode 0x30 reads them.
                        tmpstr = String.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2} {8:X2} {9:X2}",
                            Alarm1_Control.Enable ? 1 : 0,
                            (byte)Alarm1_Control.ExceptionTrig,
                            (byte)Alarm1_Control.ContactTrig,
                            (byte)Alarm1_Control.AlarmOutput,
                            Alarm1_Control.AlarmActivationTime,
                            Alarm2_Control.Enable ? 1 : 0,
                            (byte)Alarm2_Control.ExceptionTrig,
                            (byte)Alarm2_Control.ContactTrig,
                            (byte)Alarm2_Control.AlarmOutput,
                            Alarm2_Control.AlarmActivationTime);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Drawer Time":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2}", Alarm1_Control.DrawerOpeningTime);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Input Trigger":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2} {1:X2}",
                            (byte)Alarm1_Control.ContactType,
                            (byte)Alarm2_Control.ContactType);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "COM1_ECR":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);

                        n2 = 0;
                        n1 = 0;
                        // Inverse of the 0x50 reader: bps9600_auto is sent as baud index 2, with
                        // the line control nibble set in the second byte.
                        if (POSCom1.Baud == TOVStruct.POSCom1_Struct.BaudEnum.bps9600_auto)
                        {
                            n2 = 0x10;
                            n1 = 0x02;
                        }
                        else
                        {
                            n1 = (byte)POSCom1.Baud;
                        }

                        // Parity with 7 bits sets code 2 (0x20) and parity with 8 bits sets code 1
                        // (0x10); no parity leaves the high nibble 0. Example: bps9600 with
                        // OddEven and bit7 gives 22 00, which reads back to the same values.
                        if (POSCom1.Parity == TOVStruct.POSCom1_Struct.ParityEnum.OddEven)
                        {
                            if (POSCom1.DataBits == TOVStruct.POSCom1_Struct.DataBitsEnum.bit7)
                            {
                                n1 |= 0x20;
                            }
                            else
                            {
                                n1 |= 0x10;
                            }
                        }
                        // Only XOnXOff is encoded here; HWFlowControl is not written.
                        if (POSCom1.SWFlowControl == TOVStruct.POSCom1_Struct.SWFlowControlEnum.XOnXOff)
                        {
                            n2 |= 0x01;
                        }

                        tmpstr = String.Format("{0:X2} {1:X2}", n1, n2);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "COM2_PROG":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);

                        n2 = 0;
                        // Baud index in the low nibble, 0x10 when parity is on, and flow in the
                        // second byte, as opcode 0x60 expects.
                        n1 = (byte)ProgCom2.Baud;

                        if (ProgCom2.Parity == TOVStruct.ProgCom2_Struct.ParityEnum.OddEven)
                        {
                            n1 |= 0x10;
                        }
                        if (ProgCom2.SWFlowControl == TOVStruct.ProgCom2_Struct.SWFlowControlEnum.XOnXOff)
                        {
                            n2 |= 0x01;
                        }

                        tmpstr = String.Format("{0:X2} {1:X2}", n1, n2);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Buzzer Volume":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        // The byte written is the table value, not the index: the default index 7
                        // writes 40 hex (64), which reads back to index 7.
                        tmpstr = String.Format("{0:X2}", BuzzerVolumeTable[TOVInfo.BuzzerVolumeIndex]);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Force Carriage Return":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2}", PrintControl.ForceCarriageReturn ? 1 : 0);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Alt-Currency":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2}", (byte)PrintControl.AltCurrency);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Minimum Chars":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2}", PrintControl.MinChars);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    case "Printer Emulation":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2}", (byte)PrintControl.COM1PortEmulation);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;
                    /* Logging register */
                    case "Memory Logging & Com2 Printing":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        tmpstr = String.Format("{0:X2} {1:X2}", (byte)Log.MemLogType, (byte)Log.PCLogType);
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        break;

                    /* Exceptions */
                    case "Exception String1":
                    case "Exception String2":
                    case "Exception String3":
                    case "Exception String4":
                    case "Exception String5":
                    case "Exception String6":
                    case "Exception String7":
                    case "Exception String8":
                    case "Exception String9":
                    case "Exception String10":
                    case "Exception String11":
                    case "Exception String12":
                    case "Exception String13":
                    case "Exception String14":
                    case "Exception String15":
                    case "Exception String16":
                        config_sb.Append("// " + opCount + "." + cmd.OpStr + "\r\n").Append(linePrefix);
                        tmpstr = String.Format("{0:X2} {1:X2} ", cmd.OpCode, cmd.Length);
                        config_sb.Append(tmpstr);
                        // Seven data bytes and then the quoted text; exceptionCount picks the slot
                        // because the sixteen entries run in table order. A null Str is written as
                        // an empty pair of quotes, which reads back as an empty string.
                        tmpstr = String.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} ",
                            Exception[exceptionCount].Enable ? 1 : 0,
                            (byte)Exception[exceptionCount].StrMatch,
                            (byte)Exception[exceptionCount].ValueMatch,
                            ExceptionValue[exceptionCount][0],
                            ExceptionValue[exceptionCount][1],
                            ExceptionValue[exceptionCount][2],
                            ExceptionValue[exceptionCount][3]
                            );
                        tmpstr += "\"" + Exception[exceptionCount].Str + "\"";
                        config_sb.Append(tmpstr).Append(linePadding + "\r\n\r\n");
                        exceptionCount++;
                        break;

                    default:
                        // Entries with no branch are not counted, so with the table shown the
                        // total line reads 34.
                        opCount--;
                        break;
                }
            }


            /* Write config command line to file for Downloading (Save Config) */
            try
            {
                // The file is rewritten from scratch on each call, at a path relative to the
                // working directory.
                StreamWriter writefile = new StreamWriter(".\\datafiles\\tmp_download_n_saveconfig.txt");
                // The total line is added to config_sb as well, after all entries; LoadConfig
                // skips it because it does not start with AA55.
                config_sb.Append("Total Config Lines: " + opCount);
                writefile.Write(config_sb);
                writefile.Dispose();
            }
            catch
            {
                // The file could not be written, so the caller must not copy what it holds.
                return false;
            }

            return true;
        }

        /* Function that converts 6-byte BCD into float value */
        public void Convert_bcd6_to_float_value()
        {
            // Each of the four bytes holds two decimal digits, high nibble first, weighted from
            // 100000 down to 0.01, so the eight digits give values up to 999999.99.
            for (int exc_no = 0; exc_no < 16; exc_no++)
            {
                // Example: bytes 01 23 45 67 give 0 + 10000 + 2000 + 300 + 40 + 5 + 0.6 + 0.07 =
                // 12345.67.
                fExceptionValue[exc_no] = ((ExceptionValue[exc_no][0] >> 4) * 100000) + ((ExceptionValue[exc_no][0] & 0x0F) * 10000);
                fExceptionValue[exc_no] += ((ExceptionValue[exc_no][1] >> 4) * 1000) + ((ExceptionValue[exc_no][1] & 0x0F) * 100);
                fExceptionValue[exc_no] += ((ExceptionValue[exc_no][2] >> 4) * 10) + (ExceptionValue[exc_no][2] & 0x0F);
                // The last byte holds the two decimal places. Nibbles above 9 are not rejected, so
                // FF here adds 1.5 + 0.15. Multiples of 0.1 and 0.01 are doubles, so the sum may
                // not be exact.
                fExceptionValue[exc_no] += ((ExceptionValue[exc_no][3] >> 4) * 0.1) + ((ExceptionValue[exc_no][3] & 0x0F) * 0.01);
            }
        }
	}
}
