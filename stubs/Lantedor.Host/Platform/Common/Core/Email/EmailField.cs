// Stand-in for the host platform's field an e-mail template can insert: its token name, the title shown and the group it is listed under (Lantedor.Platform.Common.Core.Email.EmailField).
using System;

namespace Lantedor.Platform.Common.Core.Email
{
    public class EmailField : IEquatable<EmailField>
    {
        public EmailField(string name, string title, string groupTitle)
        {
            Name = name;
            Title = title;
            GroupTitle = groupTitle;
        }
    
        public string Name { get; }
    
        public string Title { get; }
    
        public string GroupTitle { get; }
    
        public bool Equals(EmailField other) => other != null && string.Equals(Name, other.Name, StringComparison.Ordinal);
    
        public override bool Equals(object obj) => Equals(obj as EmailField);
    
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;
    }
}
