namespace Facebook
{
    /// <summary>
    /// An iOS implementation for the FacebookLoader.
    /// </summary>
    public class IOSFacebookLoader : CompiledFacebookLoader
    {
        /// <summary>
        /// The facebook property for the CompiledFacebookLoader to use
        /// </summary>
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<IOSFacebook>();
            }
        }
    }
}
