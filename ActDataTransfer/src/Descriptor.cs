/*
 * Holds a name, caption, description and enabled flag as plain settable properties with no
 * validation or change notification.
 */
namespace Act.DataTransfer
{
    public class Descriptor
    {
        private string _name = null;
        private string _caption = null;
        private string _description = null;
        /// <summary>
        /// A new descriptor starts disabled, and its three text fields start as null until set.
        /// </summary>
        private bool _enabled = false;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }
    }
}
