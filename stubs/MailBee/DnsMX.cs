// Stand-in for the outside MailBee library, not the real one: DNS servers, and MX look-ups through
// DnsClient.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DnsClient;
using DnsClient.Protocol;

namespace MailBee.DnsMX
{
    public class DnsServer
    {
        public string Address { get; set; }
        /// <summary>Lower values are asked first.</summary>
        public int Priority { get; set; }
    }

    public class DnsServerCollection : List<DnsServer>
    {
        /// <summary>
        /// Replaces the list with this machine's DNS servers.
        /// </summary>
        public void Autodetect()
        {
            Clear();
            AddRange(NameServer.ResolveNameServers().Select(s => new DnsServer { Address = s.Address }));
        }

        /// <summary>
        /// The addresses of the domain's MX hosts by preference, asked of these servers in Priority
        /// order.
        /// </summary>
        public List<string> GetMXHosts(string domain)
        {
            LookupClient lookup = new LookupClient(new LookupClientOptions(
                this.OrderBy(s => s.Priority).Select(s => IPAddress.Parse(s.Address)).ToArray()) { UseRandomNameServer = false });
            List<string> hosts = new List<string>();
            foreach (MxRecord mx in lookup.Query(domain, QueryType.MX).Answers.MxRecords().OrderBy(r => r.Preference))
            {
                string host = mx.Exchange.Value.TrimEnd('.');
                ARecord a = lookup.Query(host, QueryType.A).Answers.ARecords().FirstOrDefault();
                hosts.Add(a != null ? a.Address.ToString() : host);
            }
            return hosts;
        }
    }
}
