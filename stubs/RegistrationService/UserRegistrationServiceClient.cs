// Stand-in for the client of the user registration service (see the README), which cannot be
// reached from here: a small working replacement that records each user in a local file,
// LocalApplicationData/RegistrationService/Users.txt, one tab-separated line a user. A user keeps
// the id of the first record with the same unique id; a new one gets the next free id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Cx.Popup.Common.ServiceBase.Contracts;

namespace Cx.Popup.Common.ServiceBase
{
    public class UserRegistrationServiceClient : IDisposable
    {
        private readonly string _usersFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RegistrationService", "Users.txt");

        /// <summary>
        /// Records the user, with the culture of this client, and gives the user's id.
        /// </summary>
        public long UpdateVipUser(UserInfo user)
        {
            user.CultureString = CultureInfo.CurrentCulture.Name;
            Directory.CreateDirectory(Path.GetDirectoryName(_usersFile));
            var users = File.Exists(_usersFile) ? File.ReadAllLines(_usersFile).Select(line => line.Split('\t')).ToList() : new List<string[]>();

            var existing = users.FirstOrDefault(fields => fields[1] == user.UniqueID);
            user.ID = existing != null ? long.Parse(existing[0], CultureInfo.InvariantCulture) : users.Select(fields => long.Parse(fields[0], CultureInfo.InvariantCulture)).DefaultIfEmpty(0).Max() + 1;
            users.Remove(existing);
            users.Add(new[]
            {
                user.ID.ToString(CultureInfo.InvariantCulture), user.UniqueID, user.FirstName, user.LastName, user.EMailAddress,
                user.DeviceSerialNumber, user.EmailOptOut.ToString(), user.LeadSource, user.UserCategory, user.CultureString
            }.Select(field => (field ?? string.Empty).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ')).ToArray());

            File.WriteAllLines(_usersFile, users.Select(fields => string.Join("\t", fields)));
            return user.ID;
        }

        public void Dispose()
        {
        }
    }
}

namespace Cx.Popup.Common.ServiceBase.Contracts
{
    public class UserInfo
    {
        public long ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EMailAddress { get; set; }
        public string DeviceSerialNumber { get; set; }
        public bool EmailOptOut { get; set; }
        public string LeadSource { get; set; }
        public string UniqueID { get; set; }
        public string UserCategory { get; set; }
        public string CultureString { get; set; }
    }
}
