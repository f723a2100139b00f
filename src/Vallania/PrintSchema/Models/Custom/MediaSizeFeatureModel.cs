/*
 * Fills a media size feature's option list from caps/ticket pairs, dropping the
 * psk:CustomMediaSize and psk:PSCustomMediaSize entries, and lets callers append sizes at run
 * time. Appended sizes get a freshly built PSF Option element and no ticket element.
 */
using System;
using System.Linq;
using Vallania.Media;

namespace Vallania.PrintSchema.Models.Custom
{
    public class MediaSizeFeatureModel : FeatureModel
    {

        public virtual void AddMediaSize(MediaSize size)
        {
            MediaSizeOptionModel optionModel = new MediaSizeOptionModel();
            try
            {
                // A fresh GUID names each added option, so names stay distinct even for equal
                // sizes.
                optionModel.Initialize(
                    MediaSizeOptionModel.BuildXElement(size, Guid.NewGuid().ToString()),
                    null,
                    this,
                    this.Context);
                this.Options.Add(optionModel);
            }
            catch (Exception ex)
            {
                // The option never reached Options, so it is disposed here before the exception
                // goes on.
                if (optionModel != null) optionModel.Dispose();
                throw ex;
            }
        }

        protected override void PopulateOptions()
        {
            var capsPtPairs = GetCapsPTPairs();
            this.Options = new NamedItemList<IOptionModel>(
                capsPtPairs.Select(v =>
                    {
                        var ms = new MediaSizeOptionModel();
                        ms.Initialize(v[0], v[1], this, this.Context);
                        ms.IsCustom = ms.Name.Contains("lorriria:UserForm");
                        return ms;
                    }).Where(v => 
                        v.QualifiedName != "psk:CustomMediaSize" && v.QualifiedName != "psk:PSCustomMediaSize"));
        }
    }
}
