/*
 * Holds the text used by the processor and the checks below. Every string lives in one shared byte
 * table that the static constructor restores once; each string is then read from the table and
 * cached on first use. AssemblyExtensions reads product and version attributes for
 * AssemblySubstitutionGuard, which ends the process when two assemblies do not match.
 * SignatureGuard inspects the Authenticode signature of a file and also ends the process unless
 * the signature status and signer certificate thumbprint are accepted for that file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using AuthenticodeExaminer;
using HistoryProcessorDomByUpdatesCount;
using Integrity;
using Strings;

namespace Strings
{
    /// <summary>
    /// Each accessor returns the cached string for its slot or decodes that slot's slice of the
    /// table on first call.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Restored byte table; the eight slices of it lie end to end and cover all 182 bytes.
        /// </summary>
        internal static byte[] EncodedData;

        /// <summary>
        /// One slot per accessor, from 0 to 7; null means not yet decoded.
        /// </summary>
        internal static string[] DecodedCache;

        /// <summary>
        /// Reads length bytes from offset as UTF-8 and stores the result in the cache, so the slice
        /// is decoded only once per slot.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string gv = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            DecodedCache[index] = gv;
            return gv;
        }

        public static string AssemblyFileName()
        {
            string gv = DecodedCache[0];
            if (gv == null)
            {
                // Slots lie back to back, so each offset is the previous offset plus its length: 0
                // and 11 give 11, 11 and 22 give 33, and so on up to 142 and 40, which give 182.
                gv = Decode(0, 0, 11);
            }

            return gv;
        }

        public static string InvalidAggregationMessage()
        {
            string gv = DecodedCache[1];
            if (gv == null)
            {
                gv = Decode(1, 11, 22);
            }

            return gv;
        }

        public static string HistoryHolderParamName()
        {
            string gv = DecodedCache[2];
            if (gv == null)
            {
                gv = Decode(2, 33, 13);
            }

            return gv;
        }

        public static string HistoryParamName()
        {
            string gv = DecodedCache[3];
            if (gv == null)
            {
                gv = Decode(3, 46, 7);
            }

            return gv;
        }

        public static string TicksCountParamName()
        {
            string gv = DecodedCache[4];
            if (gv == null)
            {
                gv = Decode(4, 53, 16);
            }

            return gv;
        }

        public static string UnsupportedAggregationMessage()
        {
            string gv = DecodedCache[5];
            if (gv == null)
            {
                gv = Decode(5, 69, 33);
            }

            return gv;
        }

        public static string PrimaryThumbprint()
        {
            string gv = DecodedCache[6];
            if (gv == null)
            {
                // This slice holds 40 bytes, the same as the secondary slot below.
                gv = Decode(6, 102, 40);
            }

            return gv;
        }

        public static string SecondaryThumbprint()
        {
            string gv = DecodedCache[7];
            if (gv == null)
            {
                gv = Decode(7, 142, 40);
            }

            return gv;
        }

        /// <summary>
        /// Runs once, before any accessor reads the table, so the table is always restored before
        /// Decode sees it.
        /// </summary>
        static StringTable()
        {
            DecodedCache = new string[8];
            EncodedData = new byte[]
            {
                249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 232, 200, 209, 197, 201, 211, 223, 152, 216,
                217, 216, 206, 216, 213, 210, 196, 216, 217, 217, 148, 152, 170, 227, 225, 250, 250, 224, 254, 244,
                202, 236, 236, 229, 227, 245, 204, 236, 233, 239, 247, 235, 231, 200, 238, 242, 252, 244, 176, 197,
                255, 244, 255, 230, 169, 132, 157, 135, 154, 186, 130, 158, 151, 147, 144, 142, 148, 147, 129, 129,
                218, 147, 145, 138, 138, 144, 142, 132, 210, 146, 151, 150, 132, 146, 147, 148, 190, 162, 167, 167,
                244, 239, 249, 254, 243, 246, 243, 242, 132, 240, 253, 252, 237, 154, 224, 152, 239, 155, 157, 234,
                231, 151, 230, 229, 239, 239, 225, 236, 18, 109, 26, 104, 107, 108, 26, 20, 102, 19, 22, 99,
                100, 18, 17, 21, 10, 15, 12, 123, 11, 15, 13, 124, 5, 11, 1, 112, 117, 114, 117, 7,
                75, 62, 59, 57, 58, 78, 74, 58, 50, 69, 56, 50, 49, 53, 50, 53, 88, 44, 47, 44,
                95, 39
            };
            for (int index = 0; index < EncodedData.Length; index++)
            {
                // Each byte is XORed with its own position and with 170. The restore works only in
                // this one pass; running the loop a second time would bring back the stored bytes.
                EncodedData[index] = (byte)(EncodedData[index] ^ index ^ 170);
            }
        }
    }
}

namespace Integrity
{
    /// <summary>
    /// Расширения для <see cref="Assembly"/>.
    /// </summary>
    internal static class AssemblyExtensions
    {
        /// <summary>
        /// Возвращает название сборки.
        /// </summary>
        /// <param name="assembly">Сборка.</param>
        /// <returns>Название сборки.</returns>
        public static string GetProduct(this Assembly assembly) => assembly.GetAttribute<AssemblyProductAttribute>()?.Product;

        /// <summary>
        /// Возвращает версию сборки.
        /// </summary>
        /// <param name="assembly">Сборка.</param>
        /// <returns>Версия сборки.</returns>
        public static string GetVersion(this Assembly assembly) => assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;

        /// <summary>
        /// Возвращает значение атрибута по типу атрибута.
        /// </summary>
        /// <param name="assembly">Сборка.</param>
        /// <typeparam name="TAttribute">Тип атрибута.</typeparam>
        /// <returns>Значение атрибута.</returns>
        public static TAttribute GetAttribute<TAttribute>(this Assembly assembly)
            where TAttribute : Attribute => assembly.GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault() as TAttribute;
    }
}

namespace Integrity
{
    /// <summary>
    /// Защита от подмены исполняемого файла и сборки.
    /// </summary>
    internal static class AssemblySubstitutionGuard
    {
        /// <summary>
        /// Проверяет, что исполняемый файл и сборка не были подменены.
        /// </summary>
        /// <param name="exeAssembly">Исполняемый файл.</param>
        /// <param name="interactiveAssembly">Сборка.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void CheckNotSubstituted(Assembly exeAssembly, Assembly interactiveAssembly)
        {
            // The != operator treats two null products as equal, so assemblies without the
            // attribute pass this check.
            if (exeAssembly.GetProduct() != interactiveAssembly.GetProduct())
                Environment.Exit(0);

            // GetVersion falls back to the file version when no AssemblyVersionAttribute is
            // present, and the two assemblies are compared on whichever value each one yields.
            if (exeAssembly.GetVersion() != interactiveAssembly.GetVersion())
                Environment.Exit(0);
        }
    }
}

namespace Integrity
{
    /// <summary>
    /// Защита от подмены сборки.
    /// </summary>
    internal static class SignatureGuard
    {
        /// <summary>
        /// Проверяет, что файл, из которого запускается сборка подписан платформой и загрузка сборки не была подменена.
        /// </summary>
        /// <param name="fileName">Файл, из которого запускается сборка.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void CheckSignature(string fileName)
        {
            // A failed check ends the process with exit code 0 instead of throwing.
            if (!IsSignatureValid(fileName))
                Environment.Exit(0);
        }

        internal static bool IsSignatureValid(string fileName)
        {
            try
            {
                FileInspector fileInspector = new FileInspector(fileName);
                // Revocation is checked offline, so no network call is made; the result is used
                // below as a numeric status where 0 means success.
                var signatureCheckResult = fileInspector.Validate(RevocationChecking.Offline);
                var signatures = fileInspector.GetSignatures();

                // Only the file name part is compared, so the same file name in any directory
                // takes the primary branch.
                if (Path.GetFileName(fileName) == StringTable.AssemblyFileName())
                {
                    if (signatureCheckResult != 0)
                        return false;

                    // The certificate thumbprint is upper-cased before the comparison, so it
                    // matches only if the table entry is also upper case.
                    if (!signatures.Any(j => j.SigningCertificate.Thumbprint.ToUpper() == StringTable.PrimaryThumbprint()))
                        return false;
                }
                else
                {
                    // Files with any other name are also allowed the untrusted-root status, but
                    // every other non-zero status is rejected.
                    if (signatureCheckResult != 0 /*success*/ && (int)signatureCheckResult != -2146762487) /*CERT_E_UNTRUSTEDROOT: the certificate chain terminated in a root certificate which is not trusted.*/
                        return false;

                    // Any one signature with a matching signer thumbprint is enough, even if the
                    // file carries other signatures.
                    if (!signatures.Any(j => j.SigningCertificate.Thumbprint.ToUpper() == StringTable.SecondaryThumbprint()))
                        return false;
                }

                return true;
            }
            catch (Exception)
            {
                // An error from inspecting the file or reading its signatures counts as an invalid
                // signature.
                return false;
            }
        }
    }
}
