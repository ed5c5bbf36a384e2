/*
 * Holds one public string constant for each file type, kept in a static class so that other code
 * can refer to it by name; there is no logic, no state and no order of calls.
 */
namespace BRARENEX.Web.Common.Helpers
{
    /// <summary>
    /// The icon pictures of the file types (FileTypeImageHelper's table); each a blank placeholder until the pictures exist.
    /// </summary>
    public static class ReadFiles
    {
        /// <summary>
        /// Because these are const fields, each value is compiled into every assembly that reads
        /// it, so a changed value reaches those callers only after they are rebuilt. A static
        /// readonly field would instead be read at run time. All the names share one declaration,
        /// so each one is a string and must be a compile-time constant, and every name must be
        /// unique within the class. A name that would start with a digit, such as _3DAT, carries a
        /// leading underscore, because a C# identifier cannot begin with a digit.
        /// </summary>
        public const string
                JPG = "", JPEG = "", PNG = "", GIF = "", PSD = "", BMP = "", TIFF = "", SVG = "", PCX = "", APNG = "",
                EMF = "", IMG = "", PSPIMAGE = "", JP2 = "", ANM = "", EPS = "", FLA = "", GBR = "", XCF = "", AI = "",
                CDR = "", FSH = "", ICN = "", IND = "", PAT = "", XD = "", PCD = "", PIC = "", CPT = "", PRT = "",
                VSD = "", PDD = "", PTM = "", TXT = "", DOC = "", PDF = "", HTM = "", HTML = "", RTF = "", XLS = "",
                PPT = "", INFO = "", DAT = "", MOBI = "", EPUB = "", ODT = "", ONE = "", EPSF = "", PRN = "", TEX = "",
                RWZ = "", LATEX = "", DOTX = "", TESTS = "", ABW = "", ATW = "", AWT = "", DTD = "", DIZ = "",
                DOS = "", HTMLS = "", HWP = "", HWPML = "", HZ = "", JSP = "", LOG = "", MAN = "", MSG = "", PDAX = "",
                PFM = "", TOP = "", TEXT = "", THP = "", ANS = "", ART = "", ASCII = "", ASM = "", AWW = "", BDP = "",
                CHK = "", EIO = "", HTC = "", INI = "", KWD = "", LST = "", PAGES = "", PFS = "", PFW = "", SCC = "",
                SMIL = "", TMP = "", TPS = "", TRX = "", UOF = "", UOT = "", VET = "", WBK = "", WBT = "", WML = "",
                WPD = "", WP4 = "", WPS = "", WPT = "", WSD = "", WSH = "", XHT = "", XML = "", WRI = "", VST = "",
                VSM = "", V3D = "", AMXM = "", DTP = "", DGN = "", DTM = "", GTX = "", VHF = "", FIG = "", AEP = "",
                BLD = "", DWG = "", VRML = "", VOX = "", VPM = "", VUE = "", VWP = "", VWS = "", XFDL = "", VSL = "",
                VSS = "", VSTM = "", VTEXTURE = "", GIT = "", OBJDMP = "", GLY = "", CL = "", CLISP = "", CODE = "",
                COFFEE = "", CSHARP = "", CL9 = "", COB = "", CU = "", CUH = "", D = "", DARCSPATCH = "", DRC5 = "",
                TDF = "", FISH = "", FPL = "", FS = "", FX = "", GCODE = "", GMD = "", GML = "", HTML5 = "", HXML = "",
                INI2 = "", JONTHON = "", JS = "", JSON = "", JADE = "", KL1 = "", LLVM = "", LSL = "", MANIFEST = "",
                MARKDOWN = "", MK = "", ML = "", MUSTCH = "", NU = "", NZML = "", OBJ = "", OBJC = "", OBJJ = "",
                P = "", PATCH = "", PHP = "", PL = "", PM = "", POV = "", PP = "", PY = "", R = "", S = "", SCSS = "",
                SH = "", SQL = "", SUI = "", SVGZ = "", TEX2 = "", THY = "", TJP = "", TS = "", V = "", VBS = "",
                VCPROJ = "", VHDL = "", X = "", Y = "", YAML = "", AHK = "", AU3 = "", C = "", CS = "", CPP = "",
                CSS = "", DLL = "", DOT = "", FNT = "", FON = "", JAR = "", JAVA = "", KEY = "", NUMBERS = "",
                OTF = "", PAGES2 = "", PLS = "", PPSX = "", SCPT = "", SGF = "", SNB = "", SOX = "", SRT = "",
                SUB = "", SYS = "", THEME = "", TT = "", TTE = "", TTF = "", UFO = "", WDP = "", WPL = "", X3F = "",
                XPI = "", TTX = "", BIN = "", AU = "", AAC = "", ASF = "", MP3 = "", WMA = "", AVI = "", M4A = "",
                M4B = "", M4P = "", M4V = "", MOV = "", SND = "", AIF = "", ALAC = "", AMR = "", ANX = "", ASX = "",
                DSS = "", FLAC = "", CDA = "", AVCHD = "", AVS = "", BIK = "", CAMREC = "", CDLX = "", DMF = "",
                DOE = "", DRC3 = "", DSA = "", FLIC = "", FLM = "", FLY = "", M2TS = "", M2V = "", M3U = "", M4U = "",
                MKV = "", MPF = "", MPL = "", MTS = "", MVE = "", QT = "", REC = "", RM = "", RMP = "", ROQ = "",
                RP = "", RTS = "", RTS2 = "", RTS3 = "", RTS4 = "", RTS5 = "", RUM = "", RV = "", RVID = "", RVL = "",
                SFD = "", SMI = "", SMK = "", SWA = "", SWF = "", SWZ = "", TGI = "", THEATER = "", TMV = "", TOD = "",
                USF = "", USM = "", VEG = "", VIV = "", VP4 = "", VP5 = "", VP6 = "", VQF = "", VSE = "", WMP = "",
                WMX = "", YOP = "", _3DAT = "", _3DM = "", _3DMF = "";
    }
}
