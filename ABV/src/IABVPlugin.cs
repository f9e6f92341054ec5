/*
 * Contract the proxy calls on each plugin at host load and unload.
 */
using Act.UI;

namespace ABV
{
    public interface IABVPlugin
    {
        void on_load(ActApplication actApp);
        void on_unload();
    }
}
