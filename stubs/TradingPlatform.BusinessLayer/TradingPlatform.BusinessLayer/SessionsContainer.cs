// Stand-in for the trading platform's API: a sessions container kept by the platform (a user's custom sessions); it turns back into its message.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class SessionsContainer : ISessionsContainer, IMessageBuilder<MessageSessionsContainer>
    {
        public SessionsContainer(string id, string name, IEnumerable<Session> sessions)
        {
            this.Id = id;
            this.Name = name;
            this.ActiveSessions = sessions.ToArray();
        }

        public string Id { get; }
        public string Name { get; }
        public Session[] ActiveSessions { get; }

        public MessageSessionsContainer BuildMessage() => new MessageSessionsContainer { Id = this.Id, Name = this.Name, Sessions = this.ActiveSessions.ToList() };
    }
}
