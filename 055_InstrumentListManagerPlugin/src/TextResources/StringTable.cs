/*
 * Supplies every string the plugin uses, such as plugin names, element ids, parameter keys and
 * texts, from one byte table. The static constructor transforms the table in place once. Each
 * accessor then returns its cache slot, or on first use decodes a fixed range of the table as
 * UTF-8 through DecodeAndCache and stores the result. There are 25 slots, one per accessor, and
 * the ranges are contiguous: each offset is the previous offset plus the previous length, for
 * example 0+23=23 and 23+8=31.
 */
namespace TextResources {
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
 internal class StringTable {

/// <summary>
/// After the static constructor runs, this holds the transformed bytes that every accessor's offset
/// and length point into.
/// </summary>
static internal byte[] encodedBytes;
/// <summary>
/// Has one slot per accessor, 0x19 = 25 in all; a null slot means that string has not been decoded
/// yet.
/// </summary>
static internal string[] cachedStrings;

static StringTable(){
cachedStrings= new string[0x19];
encodedBytes = new byte[]{249,210,197,203,193,195,224,196,209,215,237,192,200,198,195,192,200,235,212,204,217,214,210,211,215,196,157,221,223,196,192,229,203,217,201,196,203,219,201,223,238,234,243,245,171,226,232,224,247,254,246,237,237,250,236,252,224,253,255,255,243,197,241,251,139,134,141,185,130,154,139,132,140,183,169,181,170,162,182,128,148,154,149,156,222,147,149,142,134,176,202,173,177,158,128,153,171,169,229,155,187,161,162,168,176,159,162,180,175,171,160,182,134,233,187,129,235,157,146,145,130,143,225,141,181,187,189,176,68,95,116,93,75,93,65,68,76,66,76,125,66,66,82,64,86,84,72,84,91,81,72,97,98,65,85,66,83,89,64,84,126,98,103,103,66,110,117,104,112,95,80,109,115,96,41,108,116,104,68,77,123,124,116,115,123,112,113,125,74,68,109,120,8,4,4,37,7,28,24,32,3,13,1,6,3,21,52,9,15,28,17,23,34,44,5,16,16,28,28,61,31,4,0,56,43,37,41,46,43,61,28,33,55,36,41,47,104,36,55,17,31,3,12,21,55,44,40,125,60,50,61,52,21,22,24,25,232,234,235,226,237,192,194,203,203,209,205,192,210,206,203,203,234,212,200,204,206,239,208,200,213,218,222,225,249,228,253,225,195,196,198,200,252,234,172,244,237,246,160,242,243,245,225,165,227,244,237,185,233,254,242,233,178,231,255,177,242,242,248,240,158,142,200,157,134,134,159,205,142,138,147,149,217,148,157,136,152,148,148,166,146,150,143,137,161,138,157,147,153,155,184,156,185,191,139,187,171,174,184,162,176,147,172,180,161,174,170,139,191,172,248,181,183,172,168,236,129,178,166,180,246,180,161,167,88,78,70,93,14,67,69,94,86,25,84,68,94,83,30,87,95,85,89,84,91,5,88,88,94,86,68,84,100,82,90,84,103,110,76,108,98,106,120,104};
 // Each byte is XORed with its own index and with 170. The (byte) cast keeps only the low 8 bits
 // of the index, so index 300 contributes 300 & 255 = 44. This runs once, before any accessor
 // reads the table.
 for (int i = 0; i < encodedBytes.Length; i++) { encodedBytes[i] = (byte)(encodedBytes[i] ^ (byte)i ^ 170); }}

 /// <summary>
 /// Decodes `length` bytes starting at `offset`, stores the string in slot `index` and returns it,
 /// so later calls take the cached value.
 /// </summary>
 static  string  DecodeAndCache(int index, int offset, int length) {
var s = Encoding.UTF8.GetString(encodedBytes, offset, length);
cachedStrings[index] = s;
return s;}
[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string PluginName() {
// The first call decodes bytes 0 to 22 and fills slot 0; every later call returns slot 0 through
// the `??` without decoding again.
return cachedStrings[0]??DecodeAndCache(0, 0, 23); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string DuplicateButtonId() {
return cachedStrings[1]??DecodeAndCache(1, 23, 8); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string SymbolsParameterKey() {
return cachedStrings[2]??DecodeAndCache(2, 31, 9); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string ListItemTemplateId() {
return cachedStrings[3]??DecodeAndCache(3, 40, 12); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string EmptyListSelector() {
return cachedStrings[4]??DecodeAndCache(4, 52, 5); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string EmptyListCssClass() {
return cachedStrings[5]??DecodeAndCache(5, 57, 4); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string ListEditorPluginName() {
return cachedStrings[6]??DecodeAndCache(6, 61, 12); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string TitleParameterKey() {
return cachedStrings[7]??DecodeAndCache(7, 73, 5); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string EditListTitle() {
return cachedStrings[8]??DecodeAndCache(8, 78, 11); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string LocalizationContext() {
// This is the longest range, 150 bytes starting at 89; it ends at 239, where the next accessor's
// range begins.
return cachedStrings[9]??DecodeAndCache(9, 89, 150); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string TextParameterKey() {
return cachedStrings[10]??DecodeAndCache(10, 239, 4); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string EditorText() {
return cachedStrings[11]??DecodeAndCache(11, 243, 9); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string CallbackParameterKey() {
return cachedStrings[12]??DecodeAndCache(12, 252, 8); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string ConfirmationPluginName() {
return cachedStrings[13]??DecodeAndCache(13, 260, 23); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string LocationParameterKey() {
return cachedStrings[14]??DecodeAndCache(14, 283, 8); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string DeleteConfirmationText() {
return cachedStrings[15]??DecodeAndCache(15, 291, 42); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string ListContainerSelector() {
return cachedStrings[16]??DecodeAndCache(16, 333, 11); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string DuplicateListPluginName() {
return cachedStrings[17]??DecodeAndCache(17, 344, 23); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string DefaultListName() {
return cachedStrings[18]??DecodeAndCache(18, 367, 9); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string CreateListTitle() {
return cachedStrings[19]??DecodeAndCache(19, 376, 17); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string NameButtonSuffix() {
return cachedStrings[20]??DecodeAndCache(20, 393, 5); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string EditButtonSuffix() {
return cachedStrings[21]??DecodeAndCache(21, 398, 7); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string DeleteButtonSuffix() {
return cachedStrings[22]??DecodeAndCache(22, 405, 7); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string EditTooltip() {
return cachedStrings[23]??DecodeAndCache(23, 412, 6); }

[MethodImplAttribute(MethodImplOptions.NoInlining)] static internal string DeleteTooltip() {
// This is the last range, 418+6=424, which ends exactly at the end of the byte table.
return cachedStrings[24]??DecodeAndCache(24, 418, 6); }

}
}
