// The panel's hidden strings (plug-in names, order-type ids, menu texts): the encoded table is not in the repo, so each
// getter gives its own name.
namespace a
{
    /// <summary>
    /// Every getter returns a compile-time constant equal to its identifier, so 쑽() returns "쑽" and
    /// 쓀쑼() returns the two characters "쓀쑼". Renaming a getter changes what it returns, and no
    /// value is null or empty.
    /// </summary>
    internal static class al
    {
        /// <summary>
        /// Some single-character getters here share names with getters in StringResources, such as
        /// 쑽, 쒄 and 쒓. Those return the same strings, though the classes and namespaces differ.
        /// </summary>
        internal static string 쑽() => nameof(쑽);
        internal static string 쒂() => nameof(쒂);
        internal static string 쒄() => nameof(쒄);
        internal static string 쒍() => nameof(쒍);
        internal static string 쒓() => nameof(쒓);
        internal static string 쒘() => nameof(쒘);
        internal static string 쒝() => nameof(쒝);
        internal static string 쒤() => nameof(쒤);
        internal static string 쒦() => nameof(쒦);
        internal static string 쒯() => nameof(쒯);
        internal static string 쒰() => nameof(쒰);
        /// <summary>
        /// Getters prefixed with 쓀 all return strings that start with that character but differ in
        /// the second one. None of them equals another, nor StringResources.쓀()'s one-character
        /// "쓀".
        /// </summary>
        internal static string 쓀쑼() => nameof(쓀쑼);
        internal static string 쓀쒅() => nameof(쓀쒅);
        internal static string 쓀쒆() => nameof(쓀쒆);
        internal static string 쓀쒉() => nameof(쓀쒉);
        internal static string 쓀쒋() => nameof(쓀쒋);
        internal static string 쓀쒎() => nameof(쓀쒎);
        internal static string 쓀쒖() => nameof(쓀쒖);
        internal static string 쓀쒟() => nameof(쓀쒟);
        internal static string 쓀쒡() => nameof(쓀쒡);
        internal static string 쓀쒣() => nameof(쓀쒣);
        internal static string 쓀쒧() => nameof(쓀쒧);
        internal static string 쓀쒨() => nameof(쓀쒨);
        internal static string 쓀쒪() => nameof(쓀쒪);
        internal static string 쓀쒬() => nameof(쓀쒬);
        internal static string 쓀쒱() => nameof(쓀쒱);
        internal static string 쓀쒺() => nameof(쓀쒺);
        internal static string 쓀쒽() => nameof(쓀쒽);
        internal static string 쓀쓂() => nameof(쓀쓂);
        internal static string 쓀쓃() => nameof(쓀쓃);
        internal static string 쓀쓆() => nameof(쓀쓆);
        internal static string 쓀쓓() => nameof(쓀쓓);
        internal static string 쓀쓔() => nameof(쓀쓔);
        internal static string 쓀쓞() => nameof(쓀쓞);
        internal static string 쓀쓟() => nameof(쓀쓟);
        internal static string 쓀쓠() => nameof(쓀쓠);
        internal static string 쓀쓥() => nameof(쓀쓥);
        internal static string 쓀쓨() => nameof(쓀쓨);
        internal static string 쓀쓩() => nameof(쓀쓩);
        internal static string 쓀쓫() => nameof(쓀쓫);
        internal static string 쓀쓭() => nameof(쓀쓭);
        internal static string 쓀쓱() => nameof(쓀쓱);
        internal static string 쓀쓲() => nameof(쓀쓲);
        internal static string 쓀쓵() => nameof(쓀쓵);
        internal static string 쓀쓶() => nameof(쓀쓶);
        /// <summary>
        /// No two getters in this class share a name, so every string returned here is distinct
        /// within the class.
        /// </summary>
        internal static string 쓈() => nameof(쓈);
        internal static string 쓉() => nameof(쓉);
        internal static string 쓋() => nameof(쓋);
        internal static string 쓕() => nameof(쓕);
        internal static string 쓗() => nameof(쓗);
        internal static string 쓛() => nameof(쓛);
        internal static string 쓠() => nameof(쓠);
        /// <summary>
        /// The 쓢 group follows the same rule: 쓢쓢() returns "쓢쓢", which does not equal
        /// StringResources.쓢()'s "쓢".
        /// </summary>
        internal static string 쓢쑻() => nameof(쓢쑻);
        internal static string 쓢쑾() => nameof(쓢쑾);
        internal static string 쓢쒅() => nameof(쓢쒅);
        internal static string 쓢쒎() => nameof(쓢쒎);
        internal static string 쓢쒖() => nameof(쓢쒖);
        internal static string 쓢쒽() => nameof(쓢쒽);
        internal static string 쓢쓂() => nameof(쓢쓂);
        internal static string 쓢쓎() => nameof(쓢쓎);
        internal static string 쓢쓢() => nameof(쓢쓢);
        internal static string 쓢쓨() => nameof(쓢쓨);
        internal static string 쓢쓩() => nameof(쓢쓩);
        internal static string 쓢쓭() => nameof(쓢쓭);
        internal static string 쓢쓴() => nameof(쓢쓴);
        internal static string 쓢쓶() => nameof(쓢쓶);
        internal static string 쓢쓺() => nameof(쓢쓺);
        internal static string 쓧() => nameof(쓧);
        internal static string 쓸() => nameof(쓸);
        /// <summary>
        /// These values carry no class or namespace prefix, unlike the constants in C, which all
        /// start with "C.".
        /// </summary>
        internal static string 쓺() => nameof(쓺);
    }
}
