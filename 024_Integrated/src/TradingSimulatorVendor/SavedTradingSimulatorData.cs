/*
 * Holds simulator account messages and crypto asset balances and converts them to and from XML.
 * ToXElement writes a root element containing a type element, then an accounts container and an
 * asset-balances container with one child per item. FromXElement reads those same two containers
 * and hands each child to a fresh item's own FromXElement. All element names come from
 * TextResources, so both directions agree on naming.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using AppBootstrap;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;

namespace TradingSimulatorVendor {
    public sealed class SavedTradingSimulatorData : IXElementSerialization {
        private IEnumerable<MessageAccount> accountMessages;
        private IEnumerable<MessageCryptoAssetBalances> assetBalances;

        public IEnumerable<MessageAccount> AccountMessages { get => accountMessages; private set => accountMessages = value; }
        public IEnumerable<MessageCryptoAssetBalances> AssetBalances { get => assetBalances; private set => assetBalances = value; }

        /// <summary>
        /// Empty lists make ToXElement produce empty containers and keep the collections non-null
        /// when FromXElement finds a section missing.
        /// </summary>
        public SavedTradingSimulatorData() {
            AccountMessages = new List<MessageAccount>();
            AssetBalances = new List<MessageCryptoAssetBalances>();
        }

        /// <summary>
        /// The given sequences are stored as-is. A null argument would make ToXElement throw when
        /// its foreach enumerates it.
        /// </summary>
        public SavedTradingSimulatorData(IEnumerable<MessageAccount> accountMessages, IEnumerable<MessageCryptoAssetBalances> assetBalances) {
            AccountMessages = accountMessages;
            AssetBalances = assetBalances;
        }

        public void FromXElement(XElement element, DeserializationInfo deserializationInfo) {
            var accounts = element.Element(TextResources.AccountsElementName());

            // A missing accounts section leaves AccountMessages at its previous value, for example
            // the empty list from the default constructor.
            if (accounts != null) {
                var accountList = new List<MessageAccount>();

                // Every child element is read as an account, whatever its name.
                foreach (var accountElement in accounts.Elements()) {
                    var account = new MessageAccount();
                    account.FromXElement(accountElement, deserializationInfo);
                    accountList.Add(account);
                }

                AccountMessages = accountList;
            }

            var assetBalances = element.Element(TextResources.AssetBalancesElementName());

            // The same rule applies to balances: a missing section keeps the previous
            // AssetBalances value.
            if (assetBalances != null) {
                var balanceList = new List<MessageCryptoAssetBalances>();

                foreach (var balancesElement in assetBalances.Elements()) {
                    var balances = new MessageCryptoAssetBalances();
                    balances.FromXElement(balancesElement, deserializationInfo);
                    balanceList.Add(balances);
                }

                AssetBalances = balanceList;
            }
        }

        public XElement ToXElement() {
            var element = new XElement(TextResources.RootElementName());
            // The type element records typeof(SnapshotData).Name, not this class's name.
            // FromXElement does not read it back.
            element.Add(new XElement(TextResources.TypeElementName(), typeof(SnapshotData).Name));

            var accounts = new XElement(TextResources.AccountsElementName());

            foreach (var account in AccountMessages) {
                accounts.Add(account.ToXElement());
            }

            // Both containers are added even when empty, so the output always has both sections
            // for FromXElement to find.
            element.Add(accounts);

            var assetBalances = new XElement(TextResources.AssetBalancesElementName());

            foreach (var balances in AssetBalances) {
                assetBalances.Add(balances.ToXElement());
            }

            element.Add(assetBalances);

            return element;
        }
    }
}
