/*
 * UI entry points for a given voice dictionary: a manager view, add and modify dialogs, and import
 * or export. ShowAdd's word and reading default to null.
 */
using Cydevex.Voices.Dictionary;

namespace Cydevex.JukeDoX.Voices
{
    public interface IVoiceDictionaryService
    {
        void ShowManager();

        void ShowAdd(IVoiceDictionary d, string word = null, string reading = null);

        void ShowModify(IVoiceDictionary d, VoiceDictionaryEntry e);

        void Export(IVoiceDictionary d);

        void Import(IVoiceDictionary d);
    }
}
