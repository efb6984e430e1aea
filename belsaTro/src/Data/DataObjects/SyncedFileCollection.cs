/*
 * A list of synced files that XmlSerializer writes and reads in upload calls.
 */
using System.Collections.ObjectModel;

namespace Vellalor.belsaTro.Data.DataObjects
{
    public class SyncedFileCollection : Collection<SyncedFile>
    {
    }
}
