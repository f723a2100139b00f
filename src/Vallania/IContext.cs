/*
 * Host services the library relies on: help, localized strings and images, queue data, UI
 * dispatch, file checks, font names, named streams and asking the user for a target file name.
 * Initialize takes the host's context object together with the providers and both factories; the
 * image localizer is optional.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Vallania.Help;
using Vallania.Localization;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;

namespace Vallania
{
    public interface IContext
    {
        IHelpProvider HelpProvider { get; }
        IImageResourceLocalizer ImageResources { get; }
        IPrintQueueData PrintQueueData { get; }
        IStringResourceLocalizer StringResources { get; }
        
        /// <summary>
        /// Runs the action on the UI side without waiting for it.
        /// </summary>
        void DispatchUIAsync(Action a);
        bool DoesFileExists(String filePath);
        Task<bool> DoesFileExistsAsync(String filePath);
        IEnumerable<String> GetFontNames();
        Stream GetStream(String streamName);
        Task<String> GetTargetFileNameAsync(String title, TargetFileType ft);
        void Initialize(
            object peContext, 
            IHelpProvider helpProvider, 
            IStringResourceLocalizer stringLocalizer, 
            IModelFactory Mfactory, 
            IViewModelFactory VMFactory,
            IImageResourceLocalizer imageLocalizer = null);
    }

    /// <summary>
    /// PDF is the only file type that can be asked for.
    /// </summary>
    public enum TargetFileType
    {
        FileTypePDF
    }
}
