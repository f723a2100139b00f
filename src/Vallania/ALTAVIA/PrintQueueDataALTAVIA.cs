/*
 * Builds the mutual exclusions among print-ticket settings for one printer queue: copies,
 * collation, binding, N-up, scaling, media size, media type, input bins and front-cover settings.
 * BuildConflicts links copies, collate, binding, N-up, page scaling and target media size
 * directly, then sets the collate selection, calls nine Update methods in a fixed order and
 * finishes with the driver-bag conflicts. Each Update method looks up its features in the
 * inherited Features collection and picks option subsets by exact name, or by a UserForm
 * substring. It adds conflicts between those subsets and then calls RegisterConflicts on each
 * feature's selected option. Each Remove method undoes a PageMediaSize Update while the affected
 * features sit on options outside the conflict sets, then restores the saved selections.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Vallania.Conflicts;
using Vallania.PrintConfig.Types;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;
using Vallania.ALTAVIA.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA
{
    /// <summary>
    /// Queue data for this printer family. It keeps the base construction path, overrides
    /// initialization and conflict building, and adds public helpers that add or remove groups of
    /// conflicts on the Features and Parameters it inherits.
    /// </summary>
    public class PrintQueueDataALTAVIA : PrintQueueData
    {
        /// <summary>
        /// Backing store for IsAdminUser. It starts false, so a new instance reports a non-admin
        /// user until a caller sets the property.
        /// </summary>
        private bool m_bIsAdminUser = false;
        /// <summary>
        /// Plain read/write wrapper over m_bIsAdminUser. The setter does no validation and raises
        /// no change notification.
        /// </summary>
        public bool IsAdminUser
        {
            get { return this.m_bIsAdminUser; }
            set { this.m_bIsAdminUser = value; }
        }

        /// <summary>
        /// Forwards all six arguments unchanged to the base constructor and does nothing else, so
        /// the admin flag keeps its initializer value of false.
        /// </summary>
        public PrintQueueDataALTAVIA(string printerName, XElement caps, XElement userTicket, IPrinterPropertyBag driverBag, IPrinterPropertyBag userBag, IPrinterPropertyBag queueBag)
            : base(printerName, caps, userTicket, driverBag, userBag, queueBag)
        {
        }

        /// <summary>
        /// Runs the base initialization before touching Shortcuts, so any Shortcuts value the base
        /// assigns is replaced afterwards rather than overwriting this one.
        /// </summary>
        public override void Initialize(IContext context, IModelFactory mFactory = null, IViewModelFactory vmFactory = null)
        {
            base.Initialize(context, mFactory, vmFactory);
            // With a null context the base initialization still runs, but Shortcuts is left as the
            // base leaves it, because the replacement needs the context both to be constructed and
            // to be initialized.
            if (context != null)
            {
                // The context is passed twice, once to the constructor and again to Initialize,
                // and both happen before this method returns.
                Shortcuts = new ShortcutsALTAVIA(context);
                Shortcuts.Initialize(context);
            }
        }


        //
        // Summary:
        //     Creates Conflicts between UIElements.
        protected override void BuildConflicts(object obj)
        {
            // Collate only makes sense with 2 or more copies, so set a conflict such that
            // for 1 copy collate is set to the all off zero option
            var IJobCopiesAllDocuments_Parm = Parameters["psk:JobCopiesAllDocuments"];
            // Looks up the document-level collate feature first. The next line falls back to the
            // job-level key, so everything below uses whichever of the two exists, or null if
            // neither does.
            var IDocumentCollate_Feat = Features["psk:DocumentCollate"];
            if (IDocumentCollate_Feat == null) IDocumentCollate_Feat = Features["psk:JobCollateAllDocuments"];            
            // The copies-versus-collate conflict is added only when both exist. Its predicate is
            // applied to the copies value: with 1 copy, x < 2 is true and the conflict applies;
            // with 2 or more copies it is false.
            if (IDocumentCollate_Feat != null && IJobCopiesAllDocuments_Parm != null)
            {
                IJobCopiesAllDocuments_Parm.AddTwoWayConflict(new ParameterConflictWithFeature(IDocumentCollate_Feat, x => x < 2));
            }
            // Registration runs whenever the copies parameter exists, even when no collate feature
            // was found and so nothing was added above.
            if (IJobCopiesAllDocuments_Parm != null)
            {
                IJobCopiesAllDocuments_Parm.RegisterConflicts();
            }
            // Either lookup may return null. The N-up feature is reused by several later blocks,
            // each of which checks it again.
            var DocumentBinding_Feat = Features["psk:DocumentBinding"];
            var DocumentNUp_Feat = Features["psk:DocumentNUp"];

            if (DocumentNUp_Feat != null && DocumentBinding_Feat != null)
            {
                // Every N-up option whose Value differs from the string "1" gets a two-way
                // conflict with the Booklet binding option. For options with Values "1", "2" and
                // "4", Booklet ends up conflicting with "2" and "4" only. The test is a string
                // comparison, so no numeric parsing takes place.
                foreach (var NUpOption in DocumentNUp_Feat.Options)
                {
                    if (!NUpOption.Value.Equals("1"))
                    {
                        DocumentBinding_Feat.Options["psk:Booklet"].AddTwoWayConflict(new Conflict(NUpOption));
                    }
                }
                // Besides the individual N-up options, Booklet also gets a two-way conflict with
                // the N-up feature as a whole.
                DocumentBinding_Feat.Options["psk:Booklet"].AddTwoWayConflict(new Conflict(DocumentNUp_Feat));

                // The Booklet-to-collate link uses AddOneWayConflict rather than the two-way call
                // used for N-up above, and it is skipped when neither collate key exists.
                if (IDocumentCollate_Feat != null)
                {
                    DocumentBinding_Feat.Options["psk:Booklet"].AddOneWayConflict(new Conflict(IDocumentCollate_Feat));
                }
                // Only the currently selected binding option registers here. N-up's selected
                // option registers once near the end of this method, after the scaling blocks have
                // added their own N-up conflicts.
                DocumentBinding_Feat.SelectedOption.RegisterConflicts();
            }


            // Dirty hack for dealing with the Windows task that did not implement Collate
            // for Booklets properly...

            if (IDocumentCollate_Feat != null && DocumentBinding_Feat != null && IJobCopiesAllDocuments_Parm != null &&
                IJobCopiesAllDocuments_Parm.Value.Equals("1") && DocumentBinding_Feat.SelectedOption != DocumentBinding_Feat.Options["psk:Booklet"])
            {
                // Reached when collate, binding and copies all exist, the copies Value equals "1",
                // and the selected binding is not Booklet. In that case the Collated option is
                // toggled off. With a copies Value of "3" and no booklet, neither branch runs and
                // the collate selection is left as it was.
                IDocumentCollate_Feat.Options["psk:Collated"].IsSelectedToggle = false;
            }
            else if (IDocumentCollate_Feat != null && DocumentBinding_Feat != null && DocumentBinding_Feat.SelectedOption == DocumentBinding_Feat.Options["psk:Booklet"])
            {
                // Reached whenever Booklet is the selected binding, whatever the copy count,
                // because the first branch already excludes Booklet. This branch does not require
                // the copies parameter to exist, and it toggles Collated on.
                IDocumentCollate_Feat.Options["psk:Collated"].IsSelectedToggle = true;
            }



            // TargetMediaSize is a sub-feature of PageScaling. The null-conditional yields null
            // when PageScaling is absent, which skips every block below that needs the target
            // size.
            var TargetMediaSize_Feat = Features["psk:PageScaling"]?.SubFeatures["lorriria:TargetMediaSize"];
            var PageScaling_Feat = Features["psk:PageScaling"];
            // Target sizes other than UsePageMediaSize get a two-way conflict with the whole N-up
            // feature, so UsePageMediaSize is the only target size this block leaves free. ToList
            // snapshots the filtered options before any conflicts are added to them.
            if (DocumentNUp_Feat != null && TargetMediaSize_Feat != null)
            {
                // setup conflicts between N-Up and TargetMediaSize
                foreach (var TargetMediaSize in TargetMediaSize_Feat.Options.Where(x => !x.Name.Equals("lorriria:UsePageMediaSize")).ToList())
                {
                    TargetMediaSize.AddTwoWayConflict(new Conflict(DocumentNUp_Feat));
                }
                // In the other direction, each N-up option whose Value is not "1" conflicts with
                // the TargetMediaSize feature as a whole. This leaves 1-up as the only N-up choice
                // free of target-size conflicts from this block.
                foreach (var NUpOption in DocumentNUp_Feat.Options)
                {
                    if (!NUpOption.Value.Equals("1"))
                    {
                        NUpOption.AddTwoWayConflict(new Conflict(Features["psk:PageScaling"].SubFeatures["lorriria:TargetMediaSize"]));
                    }
                }
                // Only the selected target size registers here. It registers again in the scaling
                // block below once more conflicts have been added to it.
                TargetMediaSize_Feat.SelectedOption.RegisterConflicts();
            }
            // Same pattern for PageScaling. Every scaling option except None conflicts with the
            // N-up feature, and each N-up option whose Value is not "1" conflicts with the
            // PageScaling feature.
            if (DocumentNUp_Feat != null && PageScaling_Feat != null)
            {
                foreach (var PageScaling in PageScaling_Feat.Options.Where(x => !x.Name.Equals("psk:None")).ToList())
                {
                    PageScaling.AddTwoWayConflict(new Conflict(DocumentNUp_Feat));
                }
                foreach (var NUpOption in DocumentNUp_Feat.Options)
                {
                    if (!NUpOption.Value.Equals("1"))
                    {
                        NUpOption.AddTwoWayConflict(new Conflict(PageScaling_Feat));
                    }
                }
                // PageScaling's selected option registers here and again in the next block, after
                // the target-size links are in place.
                PageScaling_Feat.SelectedOption.RegisterConflicts();
            }
            // Scaling options None, FitApplicationImageableSizeToPageImageableSize and PrintOn are
            // left out, so only the remaining scaling modes conflict with the TargetMediaSize
            // feature. In return, every target size except UsePageMediaSize conflicts with the
            // PageScaling feature.
            if (TargetMediaSize_Feat != null && PageScaling_Feat != null)
            {

                foreach (var PageScaling in PageScaling_Feat.Options.Where(x => !x.Name.Equals("psk:None") && !x.Name.Equals("lorriria:FitApplicationImageableSizeToPageImageableSize") && !x.Name.Equals("lorriria:PrintOn")).ToList())
                {
                    PageScaling.AddTwoWayConflict(new Conflict(TargetMediaSize_Feat));
                }

                foreach (var TargetMediaSize in TargetMediaSize_Feat.Options.Where(x => !x.Name.Equals("lorriria:UsePageMediaSize")).ToList())
                {
                    TargetMediaSize.AddTwoWayConflict(new Conflict(PageScaling_Feat));
                }
                // Both selected options register only after both directions of the
                // scaling/target-size links exist.
                PageScaling_Feat.SelectedOption.RegisterConflicts();
                TargetMediaSize_Feat.SelectedOption.RegisterConflicts();
            }



            // N-up's selected option registers once, after all three blocks that can add N-up
            // conflicts. It runs even when Binding, PageScaling and TargetMediaSize are all
            // missing.
            if (DocumentNUp_Feat != null)
            {
                DocumentNUp_Feat.SelectedOption.RegisterConflicts();
            }

            // These calls run in this fixed order after the built-in rules above. Each one checks
            // its own features for null and skips its work when any is missing. The size rules
            // used here are the TargetMediaSize variants, alongside the media-type and cover
            // rules.
            UpdateTargetMediaSizeandBookletDuplexConflicts();
            UpdateTargetMediaSizeandJobInputBinConflicts();
            UpdatePageMediaTypeandJobInputBinConflicts();
            UpdateTargetMediaSizeandPageMediaTypeConflicts();
            UpdatePageMediaTypeandBookletDuplexConflicts();
            UpdateTargetMediaSizeandDocumentCoverFrontInputBinConflicts();
            UpdateTargetMediaSizeandDocumentCoverFrontMediaTypeConflicts();
            UpdateDocumentCoverFrontMediaTypeandBookletDuplexConflicts();
            UpdateDocumentCoverFrontInputBinandDocumentCoverFrontMediaTypeConflicts();

            // Conflicts from the driver property bag are applied last, after every hard-coded
            // conflict in this method.
            BuildConflictsFromDriverBag();
        }

        /// <summary>
        /// Makes small page sizes exclusive with every booklet-related choice: the BookletDuplex
        /// feature, each two-sided job duplex option and each binding option other than None. The
        /// small sizes are A6, B6, the four envelope sizes, and UserForm sizes below the width
        /// threshold. The method does nothing if any of the four features is missing.
        /// </summary>
        public void UpdatePageMediaSizeandBookletDuplexConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var JobDuplexAllDocumentsContiguouslyFeat = Features["psk:JobDuplexAllDocumentsContiguously"];
            var BindingFeat = Features["vm:Binding"];
            // The as-cast yields null when the vm:BookletDuplex entry is not a
            // BookletDuplexViewModel. That null also makes the method skip all its work.
            var BookletDuplexFeat = Features["vm:BookletDuplex"] as BookletDuplexViewModel;

            if (PageMediaSizeFeat != null && BookletDuplexFeat != null && JobDuplexAllDocumentsContiguouslyFeat != null && BindingFeat != null)
            {
                // None and OneSided are excluded, so those two stay free of these conflicts. This
                // is what lets RemovePageMediaSizeandBookletDuplexConflicts park the selections on
                // them while it removes pairs.
                var bindingOptions = BindingFeat.Options.Where(x => !x.Name.Equals("psk:None")).ToList();
                var jobDuplexOptions = JobDuplexAllDocumentsContiguouslyFeat.Options.Where(x => !x.Name.Equals("psk:OneSided")).ToList();
                // Names are matched exactly, except UserForm, which uses Contains, so any size
                // whose name includes UserForm qualifies and then faces the width test below.
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:ISOC6Envelope") ||
                x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope") || x.Name.Contains("UserForm")).ToList();

                // Add Two Way conflicts between new PageMediaSizes and BookletDuplex
                foreach (var pageSize in pageSizeOptions)
                {
                    // For a UserForm size, the limits come from its caps element: the first child
                    // node's Value is parsed as minWidth and the second as minHeight.
                    // Convert.ToUInt32 throws on text that is not an unsigned integer in range,
                    // and the casts require both leading nodes to be elements.
                    if (pageSize.Name.Contains("UserForm"))
                    {
                        XElement pageSizeModel = pageSize.Model.Caps;
                        uint minWidth = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode).Value);
                        uint minHeight = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode.NextNode).Value);

                        // Unsigned integer division truncates before the comparison. A minWidth of
                        // 139999 gives 1399, which is below 1400, so the conflict is added; 140000
                        // gives 1400 and is skipped.
                        if ((minWidth / 100) < 1400)
                        {
                            pageSize.AddTwoWayConflict(new Conflict(BookletDuplexFeat));
                        }
                    }
                    else
                    {
                        // Named small sizes conflict with BookletDuplex unconditionally.
                        pageSize.AddTwoWayConflict(new Conflict(BookletDuplexFeat));
                    }
                }

                // Add Two Way Conflicts between JobDuplexAllDocumentsContiguously and PageMediaSize
                foreach (var duplex in jobDuplexOptions)
                {
                    // The same parse and width test is repeated for each duplex option, so a
                    // UserForm size receives duplex conflicts exactly when it received the
                    // BookletDuplex conflict above.
                    foreach (var pageSize in pageSizeOptions)
                    {
                        if (pageSize.Name.Contains("UserForm"))
                        {
                            XElement pageSizeModel = pageSize.Model.Caps;
                            uint minWidth = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode).Value);
                            uint minHeight = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode.NextNode).Value);

                            if ((minWidth / 100) < 1400)
                            {
                                duplex.AddTwoWayConflict(new Conflict(pageSize));
                            }
                        }
                        else
                        {
                            duplex.AddTwoWayConflict(new Conflict(pageSize));
                        }
                    }
                }

                // Add Two Way Conflicts between Binding and PageMediaSize
                foreach (var binding in bindingOptions)
                {
                    // The binding loop applies the identical test, so the three conflict groups
                    // always cover the same set of sizes.
                    foreach (var pageSize in pageSizeOptions)
                    {
                        if (pageSize.Name.Contains("UserForm"))
                        {
                            XElement pageSizeModel = pageSize.Model.Caps;
                            uint minWidth = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode).Value);
                            uint minHeight = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode.NextNode).Value);

                            if ((minWidth / 100) < 1400)
                            {
                                binding.AddTwoWayConflict(new Conflict(pageSize));
                            }
                        }
                        else
                        {
                            binding.AddTwoWayConflict(new Conflict(pageSize));
                        }
                    }
                }
                // All four features register from their current selections after every pair has
                // been added.
                BindingFeat.SelectedOption.RegisterConflicts();
                JobDuplexAllDocumentsContiguouslyFeat.SelectedOption.RegisterConflicts();
                BookletDuplexFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// TargetMediaSize version of the booklet rule. The same six fixed small sizes conflict
        /// with BookletDuplex, with two-sided duplex options and with non-None bindings. The size
        /// list has no UserForm entries, so there is no width test.
        /// </summary>
        public void UpdateTargetMediaSizeandBookletDuplexConflicts()
        {
            var TargetMediaSizeFeat = Features["psk:PageScaling"]?.SubFeatures["lorriria:TargetMediaSize"];
            var JobDuplexAllDocumentsContiguouslyFeat = Features["psk:JobDuplexAllDocumentsContiguously"];
            var BindingFeat = Features["vm:Binding"];
            var BookletDuplexFeat = Features["vm:BookletDuplex"] as BookletDuplexViewModel;

            if (TargetMediaSizeFeat != null && BookletDuplexFeat != null && JobDuplexAllDocumentsContiguouslyFeat != null && BindingFeat != null)
            {
                var bindingOptions = BindingFeat.Options.Where(x => !x.Name.Equals("psk:None")).ToList();
                var jobDuplexOptions = JobDuplexAllDocumentsContiguouslyFeat.Options.Where(x => !x.Name.Equals("psk:OneSided")).ToList();
                var pageSizeOptions = TargetMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:ISOC6Envelope") ||
                x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope")).ToList();



                // Add Two Way conflicts between new TargetMediaSizes and BookletDuplex
                foreach (var pageSize in pageSizeOptions)
                {
                    pageSize.AddTwoWayConflict(new Conflict(BookletDuplexFeat));
                }

                // Add Two Way Conflicts between JobDuplexAllDocumentsContiguously and TargetMediaSize
                foreach (var duplex in jobDuplexOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        duplex.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                // Add Two Way Conflicts between Binding and TargetMediaSize
                foreach (var binding in bindingOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        binding.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }
                BindingFeat.SelectedOption.RegisterConflicts();
                JobDuplexAllDocumentsContiguouslyFeat.SelectedOption.RegisterConflicts();
                BookletDuplexFeat.SelectedOption.RegisterConflicts();
                TargetMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Undoes UpdatePageMediaSizeandBookletDuplexConflicts. It builds the same three option
        /// lists and applies the same width test, so any change to the Update filters must be
        /// mirrored here, or pairs added there would be left behind.
        /// </summary>
        public void RemovePageMediaSizeandBookletDuplexConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var JobDuplexAllDocumentsContiguouslyFeat = Features["psk:JobDuplexAllDocumentsContiguously"];
            var BindingFeat = Features["vm:Binding"];
            var BookletDuplexFeat = Features["vm:BookletDuplex"] as BookletDuplexViewModel;

            if (PageMediaSizeFeat != null && BookletDuplexFeat != null && JobDuplexAllDocumentsContiguouslyFeat != null && BindingFeat != null)
            {
                // Set all of these properties temporarily to avoid stale conflicts
                var origPageSize = PageMediaSizeFeat.SelectedOption;
                // The current selections are saved before parking so they can be restored at the
                // end. BookletDuplex's selection is neither saved nor changed.
                var origDuplex = JobDuplexAllDocumentsContiguouslyFeat.SelectedOption;
                var origBinding = BindingFeat.SelectedOption;
                // The parking choices, NorthAmericaLetter, OneSided and None, are all outside the
                // lists built below. This keeps the selected options out of every pair being
                // removed while RegisterConflicts runs.
                PageMediaSizeFeat.SelectedOption = PageMediaSizeFeat.Options["psk:NorthAmericaLetter"];
                JobDuplexAllDocumentsContiguouslyFeat.SelectedOption = JobDuplexAllDocumentsContiguouslyFeat.Options["psk:OneSided"];
                BindingFeat.SelectedOption = BindingFeat.Options["psk:None"];

                // get all of the options in common
                var bindingOptions = BindingFeat.Options.Where(x => !x.Name.Equals("psk:None")).ToList();
                // These lists are built after parking, with filters identical to the Update
                // method's.
                var jobDuplexOptions = JobDuplexAllDocumentsContiguouslyFeat.Options.Where(x => !x.Name.Equals("psk:OneSided")).ToList();
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:ISOC6Envelope") ||
                x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope") || x.Name.Contains("UserForm")).ToList();

                // Remove Two Way conflicts between new PageMediaSizes and BookletDuplex
                foreach (var pageSize in pageSizeOptions)
                {
                    // For each qualifying size, the size's own links to BookletDuplex, to each
                    // two-sided duplex option and to each non-None binding option are removed
                    // first. The loops that follow remove the other side of each pair.
                    if (pageSize.Name.Contains("UserForm"))
                    {
                        XElement pageSizeModel = pageSize.Model.Caps;
                        uint minWidth = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode).Value);
                        uint minHeight = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode.NextNode).Value);

                        if ((minWidth / 100) < 1400)
                        {
                            // Only sizes that pass the width test lose conflicts. A UserForm size
                            // of 140000 or wider was never linked, so it is passed over.
                            pageSize.RemoveConflict(new Conflict(BookletDuplexFeat));

                            // remove all other conflicts with Duplex & Binding
                            foreach (var duplex in jobDuplexOptions)
                            {
                                pageSize.RemoveConflict(new Conflict(duplex));
                            }
                            foreach (var binding in bindingOptions)
                            {
                                pageSize.RemoveConflict(new Conflict(binding));
                            }
                        }

                    }
                    else
                    {
                        // Named small sizes have all three groups removed without any width test.
                        pageSize.RemoveConflict(new Conflict(BookletDuplexFeat));
                        // remove all other conflicts with Duplex & Binding
                        foreach (var duplex in jobDuplexOptions)
                        {
                            pageSize.RemoveConflict(new Conflict(duplex));
                        }
                        foreach (var binding in bindingOptions)
                        {
                            pageSize.RemoveConflict(new Conflict(binding));
                        }
                    }

                }

                // Remove Conflicts between JobDuplexAllDocumentsContiguously and PageMediaSize
                foreach (var pageSize in pageSizeOptions)
                {
                    // Removes the duplex option's side of each size/duplex pair, using the same
                    // width test for UserForm sizes.
                    foreach (var duplex in jobDuplexOptions)
                    {
                        if (pageSize.Name.Contains("UserForm"))
                        {
                            XElement pageSizeModel = pageSize.Model.Caps;
                            uint minWidth = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode).Value);
                            uint minHeight = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode.NextNode).Value);

                            if ((minWidth / 100) < 1400)
                            {
                                duplex.RemoveConflict(new Conflict(pageSize));
                            }
                        }
                        else
                        {
                            duplex.RemoveConflict(new Conflict(pageSize));
                        }
                    }
                }

                // Remove Conflicts between Binding and PageMediaSize
                foreach (var binding in bindingOptions)
                {
                    // Removes the binding option's side of each pair, again gated by the width
                    // test.
                    foreach (var pageSize in pageSizeOptions)
                    {
                        if (pageSize.Name.Contains("UserForm"))
                        {
                            XElement pageSizeModel = pageSize.Model.Caps;
                            uint minWidth = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode).Value);
                            uint minHeight = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode.NextNode).Value);

                            if ((minWidth / 100) < 1400)
                            {
                                binding.RemoveConflict(new Conflict(pageSize));
                            }
                        }
                        else
                        {
                            binding.RemoveConflict(new Conflict(pageSize));
                        }
                    }
                }

                // Remove Conflicts between BookletDuplex and PageMediaSize
                foreach (var pageSize in pageSizeOptions)
                {
                    // BookletDuplex's side of its pair with each size is removed last, with the
                    // same width rule.
                    if (pageSize.Name.Contains("UserForm"))
                    {
                        XElement pageSizeModel = pageSize.Model.Caps;
                        uint minWidth = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode).Value);
                        uint minHeight = Convert.ToUInt32(((XElement)pageSizeModel.FirstNode.NextNode).Value);

                        if ((minWidth / 100) < 1400)
                        {
                            BookletDuplexFeat.RemoveConflict(new Conflict(pageSize));
                        }
                    }
                    else
                    {
                        BookletDuplexFeat.RemoveConflict(new Conflict(pageSize));
                    }
                }
                // Registration happens while the parked selections are still in place. The
                // original selections are restored only after it completes.
                BindingFeat.SelectedOption.RegisterConflicts();
                JobDuplexAllDocumentsContiguouslyFeat.SelectedOption.RegisterConflicts();
                BookletDuplexFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();

                // Restore all of these properties after temporary changes to avoid stale conflicts
                PageMediaSizeFeat.SelectedOption = origPageSize;
                // Restores the saved references in the same order they were parked, leaving the
                // user's choices as they were before the call.
                JobDuplexAllDocumentsContiguouslyFeat.SelectedOption = origDuplex;
                BindingFeat.SelectedOption = origBinding;
            }
        }

        /// <summary>
        /// Trays 2 to 5 get two-way conflicts with the four envelope sizes and every UserForm size,
        /// and one-way conflicts toward Executive, A5, A6, B6 and Statement. Input bins not named
        /// here, such as AutoSelect, get no conflicts from this method.
        /// </summary>
        public void UpdatePageMediaSizeandJobInputBinConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var JobInputBinFeat = Features["psk:JobInputBin"];

            if (PageMediaSizeFeat != null && JobInputBinFeat != null)
            {
                var binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                // UserForm sizes are matched by Contains and face no width test here, unlike in
                // the booklet rule.
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOC6Envelope") || x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope") || x.Name.Contains("UserForm")).ToList();

                // Add Two Way conflicts between new PageMediaSizes and JobInputBins
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                // The tray list is rebuilt with the same filter. The second size list holds the
                // sizes that are linked only one way, added from the bin's side.
                binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                var pageSizeOptions1 = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:NorthAmericaExecutive") || x.Name.Equals("psk:ISOA5") || x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:NorthAmericaStatement")).ToList();

                // Add One Way conflicts from JobInputBins to new PageMediaSizes
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions1)
                    {
                        bin.AddOneWayConflict(new Conflict(pageSize));
                    }
                }
                // The bin feature and the size feature each register from their selected option
                // after both groups are added.
                JobInputBinFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }
        /// <summary>
        /// Same tray rule applied to TargetMediaSize. The two-way list holds only the four envelope
        /// sizes, with no UserForm entries.
        /// </summary>
        public void UpdateTargetMediaSizeandJobInputBinConflicts()
        {
            var TargetMediaSizeFeat = Features["psk:PageScaling"]?.SubFeatures["lorriria:TargetMediaSize"];
            var JobInputBinFeat = Features["psk:JobInputBin"];

            if (TargetMediaSizeFeat != null && JobInputBinFeat != null)
            {
                var binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                var pageSizeOptions = TargetMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOC6Envelope") || x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope")).ToList();

                // Add Two Way conflicts between new TargetMediaSizes and JobInputBins
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                // The one-way sizes are the same five as in the PageMediaSize version, taken from
                // the target-size options.
                var pageSizeOptions1 = TargetMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:NorthAmericaExecutive") || x.Name.Equals("psk:ISOA5") || x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:NorthAmericaStatement")).ToList();

                // Add One Way conflicts from JobInputBins to new TargetMediaSizes
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions1)
                    {
                        bin.AddOneWayConflict(new Conflict(pageSize));
                    }
                }
                JobInputBinFeat.SelectedOption.RegisterConflicts();
                TargetMediaSizeFeat.SelectedOption.RegisterConflicts();
            }

        }

        /// <summary>
        /// Undoes UpdatePageMediaSizeandJobInputBinConflicts while the size is parked on
        /// NorthAmericaLetter and the bin on AutoSelect, both outside the lists below. It then
        /// registers and restores the saved selections.
        /// </summary>
        public void RemovePageMediaSizeandJobInputBinConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var JobInputBinFeat = Features["psk:JobInputBin"];

            if (PageMediaSizeFeat != null && JobInputBinFeat != null)
            {
                // Set them temporarily to avoid stale conflicts
                var origPageSize = PageMediaSizeFeat.SelectedOption;
                var origJobInputBin = JobInputBinFeat.SelectedOption;
                // The saved selections are restored at the end of the method, after registration.
                PageMediaSizeFeat.SelectedOption = PageMediaSizeFeat.Options["psk:NorthAmericaLetter"];
                JobInputBinFeat.SelectedOption = JobInputBinFeat.Options["psk:AutoSelect"];

                var binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                // The removal list is the union of both Update lists, so one pass covers the
                // two-way and the one-way pairs.
                var pageSizeOptions2 = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOC6Envelope") || x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope") ||
                    x.Name.Equals("psk:NorthAmericaExecutive") || x.Name.Equals("psk:ISOA5") || x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:NorthAmericaStatement") || x.Name.Contains("UserForm")).ToList();

                // Remove conflicts of PageMediaSizes with JobInputBins
                foreach (var pageSize in pageSizeOptions2)
                {
                    foreach (var bin in binOptions)
                    {
                        // Removes the size's side of each pair. The loop below removes the bin's
                        // side, which is where the one-way links were added.
                        pageSize.RemoveConflict(new Conflict(bin));
                    }
                }

                // Remove conflicts of JobInputBins with PageMediaSizes
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions2)
                    {
                        bin.RemoveConflict(new Conflict(pageSize));
                    }
                }
                // Registration runs while the parked selections are still in place.
                JobInputBinFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();

                // Restore them after temporary changes to avoid stale conflicts
                PageMediaSizeFeat.SelectedOption = origPageSize;
                JobInputBinFeat.SelectedOption = origJobInputBin;
            }
        }

        /// <summary>
        /// Adds three groups of tray/media-type conflicts, each built from its own bin list and
        /// type list. Bins outside the named ones get no conflicts from this method.
        /// </summary>
        public void UpdatePageMediaTypeandJobInputBinConflicts()
        {
            var PageMediaTypeFeat = Features["psk:PageMediaType"];
            var JobInputBinFeat = Features["psk:JobInputBin"];

            if (PageMediaTypeFeat != null && JobInputBinFeat != null)
            {
                // AutoSelect alone conflicts with specialPaper and recycled.
                var binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("psk:AutoSelect")).ToList();
                var mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("lorriria:specialPaper") || x.Name.Equals("lorriria:recycled")).ToList();

                // Add Two Way conflicts between new PageMediaTypes and JobInputBins
                foreach (var bin in binOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }

                // Trays 2 to 5, but not AutoSelect, conflict with plainpaper2side.
                binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("lorriria:plainpaper2side")).ToList();

                // Add Two Way conflicts between new PageMediaTypes and JobInputBins
                foreach (var bin in binOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }

                // AutoSelect and trays 2 to 5 together conflict with recycle2sided, Transparency,
                // Card1, Card2, their two-sided forms and envelope. Those media types stay free
                // only for bins not named here.
                binOptions = JobInputBinFeat.Options.Where(x => x.Name.Equals("psk:AutoSelect") || x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("lorriria:recycle2sided") || x.Name.Equals("psk:Transparency") || x.Name.Equals("lorriria:Card1") || x.Name.Equals("lorriria:Card2") || x.Name.Equals("lorriria:card1paper2side") || x.Name.Equals("lorriria:card2paper2side") || x.Name.Equals("lorriria:envelope")).ToList();

                // Add Two Way conflicts between new PageMediaTypes and JobInputBins
                foreach (var bin in binOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }

                // Both features register once, after all three groups are added.
                JobInputBinFeat.SelectedOption.RegisterConflicts();
                PageMediaTypeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Transparency conflicts with every page size except ISOA4 and NorthAmericaLetter,
        /// UserForm sizes included. Envelope media conflicts with UserForm sizes only. No width
        /// test is applied in either group.
        /// </summary>
        public void UpdatePageMediaSizeandPageMediaTypeConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var PageMediaTypeFeat = Features["psk:PageMediaType"];

            if (PageMediaSizeFeat != null && PageMediaTypeFeat != null)
            {
                var mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("psk:Transparency")).ToList();
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => !x.Name.Equals("psk:ISOA4") && !x.Name.Equals("psk:NorthAmericaLetter")).ToList();

                // Add Two Way conflicts between new PageMediaSizes and PageMediaTypes
                foreach (var mediaType in mediaTypeOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("lorriria:envelope")).ToList();
                // The lists are replaced before the second group, so the envelope pass never
                // reaches the named sizes.
                pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Contains("UserForm")).ToList();

                // Add Two Way conflicts between new PageMediaTypes and PageMediaSizes
                foreach (var mediaType in mediaTypeOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }
                PageMediaTypeFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Target-size variant of the size/media-type rule. It registers both features after adding
        /// the pairs.
        /// </summary>
        public void UpdateTargetMediaSizeandPageMediaTypeConflicts()
        {
            var TargetMediaSizeFeat = Features["psk:PageScaling"]?.SubFeatures["lorriria:TargetMediaSize"];
            var PageMediaTypeFeat = Features["psk:PageMediaType"];

            if (TargetMediaSizeFeat != null && PageMediaTypeFeat != null)
            {
                var mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("psk:Transparency")).ToList();
                // This one filtered list serves both media types below: Transparency and envelope
                // each conflict with every target size except UsePageMediaSize, ISOA4 and
                // NorthAmericaLetter.
                var pageSizeOptions = TargetMediaSizeFeat.Options.Where(x => !x.Name.Equals("lorriria:UsePageMediaSize") && !x.Name.Equals("psk:ISOA4") && !x.Name.Equals("psk:NorthAmericaLetter")).ToList();

                // Add Two Way conflicts between new TargetMediaSizes and PageMediaTypes
                foreach (var mediaType in mediaTypeOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                // Unlike the PageMediaSize version, envelope reuses the broad list above instead
                // of a UserForm-only list.
                foreach (var mediaType in PageMediaTypeFeat.Options.Where(x => x.Name.Equals("lorriria:envelope")).ToList())
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                PageMediaTypeFeat.SelectedOption.RegisterConflicts();
                TargetMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Undoes UpdatePageMediaSizeandPageMediaTypeConflicts. The size is parked on
        /// NorthAmericaLetter and the type on Plain; Letter is excluded from both size lists, and
        /// Plain is neither Transparency nor envelope.
        /// </summary>
        public void RemovePageMediaSizeandPageMediaTypeConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var PageMediaTypeFeat = Features["psk:PageMediaType"];

            if (PageMediaSizeFeat != null && PageMediaTypeFeat != null)
            {
                // Set Temporarily to prevent stale conflicts
                var origPageMediaSize = PageMediaSizeFeat.SelectedOption;
                var origPageMediaType = PageMediaTypeFeat.SelectedOption;
                // The saved selections are restored after registration at the end of the method.
                PageMediaSizeFeat.SelectedOption = PageMediaSizeFeat.Options["psk:NorthAmericaLetter"];
                PageMediaTypeFeat.SelectedOption = PageMediaTypeFeat.Options["psk:Plain"];

                var mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("psk:Transparency")).ToList();
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => !x.Name.Equals("psk:ISOA4") && !x.Name.Equals("psk:NorthAmericaLetter")).ToList();

                // Remove all conflicts between new PageMediaSizes and PageMediaTypes
                foreach (var pageSize in pageSizeOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        pageSize.RemoveConflict(new Conflict(mediaType));
                    }
                }

                // Each pair is removed from both sides, in two separate loops, to match the
                // two-way conflicts the Update method added.
                foreach (var mediaType in mediaTypeOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.RemoveConflict(new Conflict(pageSize));
                    }
                }

                // The lists are replaced with the envelope/UserForm sets before the second removal
                // pass, mirroring the Update method's second group.
                mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => x.Name.Equals("lorriria:envelope")).ToList();
                pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Contains("UserForm")).ToList();

                // Remove all conflicts between new PageMediaSizes and PageMediaTypes
                foreach (var pageSize in pageSizeOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        pageSize.RemoveConflict(new Conflict(mediaType));
                    }
                }

                // Remove all conflicts between new PageMediaTypes and PageMediaSizes
                foreach (var mediaType in mediaTypeOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.RemoveConflict(new Conflict(pageSize));
                    }
                }

                // Registration runs before the saved selections are put back.
                PageMediaTypeFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();

                // Restore After Temporary Changes to prevent stale conflicts
                PageMediaSizeFeat.SelectedOption = origPageMediaSize;
                PageMediaTypeFeat.SelectedOption = origPageMediaType;
            }
        }

        /// <summary>
        /// Links media types to booklet and two-sided printing. Media types other than Plain,
        /// specialPaper and recycled conflict two-way with BookletDuplex, with two-sided duplex
        /// options and with non-None bindings.
        /// </summary>
        public void UpdatePageMediaTypeandBookletDuplexConflicts()
        {
            var PageMediaTypeFeat = Features["psk:PageMediaType"];
            var JobDuplexAllDocumentsContiguouslyFeat = Features["psk:JobDuplexAllDocumentsContiguously"];
            var BindingFeat = Features["vm:Binding"];
            var BookletDuplexFeat = Features["vm:BookletDuplex"] as BookletDuplexViewModel;

            if (PageMediaTypeFeat != null && BookletDuplexFeat != null && JobDuplexAllDocumentsContiguouslyFeat != null && BindingFeat != null)
            {
                var bindingOptions = BindingFeat.Options.Where(x => !x.Name.Equals("psk:None")).ToList();
                var jobDuplexOptions = JobDuplexAllDocumentsContiguouslyFeat.Options.Where(x => !x.Name.Equals("psk:OneSided")).ToList();
                // Under this rule, only Plain, specialPaper and recycled remain usable with
                // booklet, two-sided or bound output.
                var mediaTypeOptions = PageMediaTypeFeat.Options.Where(x => !x.Name.Equals("psk:Plain") && !x.Name.Equals("lorriria:specialPaper") && !x.Name.Equals("lorriria:recycled")).ToList();

                // Add Two Way conflicts between PageMediaTypes and BookletDuplex
                foreach (var mediaType in mediaTypeOptions)
                {
                    // Each qualifying media type links to the BookletDuplex feature as a whole,
                    // not to its individual options.
                    mediaType.AddTwoWayConflict(new Conflict(BookletDuplexFeat));
                }

                // Add Two Way Conflicts between JobDuplexAllDocumentsContiguously and PageMediaType
                foreach (var duplex in jobDuplexOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        duplex.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }

                // Add Two Way Conflicts between Binding and PageMediaType
                foreach (var binding in bindingOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        binding.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }
                BindingFeat.SelectedOption.RegisterConflicts();
                JobDuplexAllDocumentsContiguouslyFeat.SelectedOption.RegisterConflicts();
                BookletDuplexFeat.SelectedOption.RegisterConflicts();
                PageMediaTypeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// UserForm page sizes conflict both with the DocumentCoverFront feature as a whole and
        /// with its BlankCover and PrintFront options. Other cover options get no option-level
        /// conflict from this method.
        /// </summary>
        public void UpdatePageMediaSizeandDocumentCoverFrontConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var DocumentCoverFrontFeat = Features["lorriria:DocumentCoverFront"];

            if (PageMediaSizeFeat != null && DocumentCoverFrontFeat != null)
            {
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Contains("UserForm")).ToList();
                var comboOptions = DocumentCoverFrontFeat.Options.Where(x => x.Name.Equals("lorriria:BlankCover") || x.Name.Equals("lorriria:PrintFront")).ToList();

                // Add Two Way Conflicts between Userforms and Cover Print 
                foreach (var pageSize in pageSizeOptions)
                {
                    // The feature-level link is added once per UserForm size, from the cover
                    // feature's side.
                    DocumentCoverFrontFeat.AddTwoWayConflict(new Conflict(pageSize));
                }
                foreach (var combo in comboOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        combo.AddTwoWayConflict(new Conflict(pageSize));
                    }

                }
                DocumentCoverFrontFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Undoes UpdatePageMediaSizeandDocumentCoverFrontConflicts, parking the size on
        /// NorthAmericaLetter and the cover on NoCover during removal.
        /// </summary>
        public void RemovePageMediaSizeandDocumentCoverFrontConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var DocumentCoverFrontFeat = Features["lorriria:DocumentCoverFront"];

            if (PageMediaSizeFeat != null && DocumentCoverFrontFeat != null)
            {
                // Remove all conflicts between new PageMediaSizes and Document Cover Feat
                // Set Temporarlity before changes to prevent stale conflicts
                var origPageSize = PageMediaSizeFeat.SelectedOption;
                var origCoverFront = DocumentCoverFrontFeat.SelectedOption;
                PageMediaSizeFeat.SelectedOption = PageMediaSizeFeat.Options["psk:NorthAmericaLetter"];
                // NoCover is not in the option list below, and Letter's name does not contain
                // UserForm, so the parked selections are outside every pair being removed.
                DocumentCoverFrontFeat.SelectedOption = DocumentCoverFrontFeat.Options["lorriria:NoCover"];

                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Contains("UserForm")).ToList();
                var comboOptions = DocumentCoverFrontFeat.Options.Where(x => x.Name.Equals("lorriria:BlankCover") || x.Name.Equals("lorriria:PrintFront")).ToList();

                // Remove all conflicts between new PageMediaSizes and DocumentCoverFront
                foreach (var pageSize in pageSizeOptions)
                {
                    // The feature-level pair is removed from both sides before the option-level
                    // pairs.
                    DocumentCoverFrontFeat.RemoveConflict(new Conflict(pageSize));
                    pageSize.RemoveConflict(new Conflict(DocumentCoverFrontFeat));
                }
                foreach (var pageSize in pageSizeOptions)
                {

                    foreach (var combo in comboOptions)
                    {
                        // Each cover option/size pair is removed from both sides in one step.
                        combo.RemoveConflict(new Conflict(pageSize));
                        pageSize.RemoveConflict(new Conflict(combo));
                    }
                }

                DocumentCoverFrontFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
                // Restore after changes to prevent stale conflicts
                PageMediaSizeFeat.SelectedOption = origPageSize;
                DocumentCoverFrontFeat.SelectedOption = origCoverFront;
            }
        }

        /// <summary>
        /// Applies the job input bin size rule to the cover's own input bin: two-way conflicts with
        /// envelope and UserForm sizes, and one-way conflicts from the bins toward five smaller
        /// sizes.
        /// </summary>
        public void UpdatePageMediaSizeandDocumentCoverFrontInputBinConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            // InputBin is a sub-feature of DocumentCoverFront. The null-conditional leaves it null
            // when the cover feature is absent, and the method then does nothing.
            var DocumentCoverFrontInputBinFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:InputBin"];

            if (PageMediaSizeFeat != null && DocumentCoverFrontInputBinFeat != null)
            {
                var binOptions = DocumentCoverFrontInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOC6Envelope") || x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope") || x.Name.Contains("UserForm")).ToList();

                // Add Two Way conflicts between new PageMediaSizes and cover InputBins
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                binOptions = DocumentCoverFrontInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                // The size list is reassigned to the five one-way sizes before the second loop.
                pageSizeOptions = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:NorthAmericaExecutive") || x.Name.Equals("psk:ISOA5") || x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:NorthAmericaStatement")).ToList();

                // Add One Way conflicts from cover InputBins to new PageMediaSizes
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        bin.AddOneWayConflict(new Conflict(pageSize));
                    }
                }
                // The cover bin and the page size feature register after both groups are added.
                DocumentCoverFrontInputBinFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Target-size variant of the cover-bin rule. Its two-way list holds only the four envelope
        /// sizes, with no UserForm entries.
        /// </summary>
        public void UpdateTargetMediaSizeandDocumentCoverFrontInputBinConflicts()
        {
            var TargetMediaSizeFeat = Features["psk:PageScaling"]?.SubFeatures["lorriria:TargetMediaSize"];
            var DocumentCoverFrontInputBinFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:InputBin"];

            if (TargetMediaSizeFeat != null && DocumentCoverFrontInputBinFeat != null)
            {
                var binOptions = DocumentCoverFrontInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                var pageSizeOptions = TargetMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOC6Envelope") || x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope")).ToList();

                // Add Two Way conflicts between new TargetMediaSizes and cover InputBins
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                binOptions = DocumentCoverFrontInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                pageSizeOptions = TargetMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:NorthAmericaExecutive") || x.Name.Equals("psk:ISOA5") || x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:NorthAmericaStatement")).ToList();

                // Add One Way conflicts from cover InputBins to new TargetMediaSizes
                foreach (var bin in binOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        bin.AddOneWayConflict(new Conflict(pageSize));
                    }
                }
                DocumentCoverFrontInputBinFeat.SelectedOption.RegisterConflicts();
                TargetMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Undoes UpdatePageMediaSizeandDocumentCoverFrontInputBinConflicts, parking the size on
        /// NorthAmericaLetter and the cover bin on Tray1 during removal.
        /// </summary>
        public void RemovePageMediaSizeandDocumentCoverFrontInputBinConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var DocumentCoverFrontInputBinFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:InputBin"];

            if (PageMediaSizeFeat != null && DocumentCoverFrontInputBinFeat != null)
            {
                // Set All Properties temporarily to prevent stale conflicts
                var origPageSize = PageMediaSizeFeat.SelectedOption;
                var origCoverInput = DocumentCoverFrontInputBinFeat.SelectedOption;
                PageMediaSizeFeat.SelectedOption = PageMediaSizeFeat.Options["psk:NorthAmericaLetter"];
                // Tray1 is outside the Tray2 to Tray5 list, so the parked cover bin is not part of
                // any pair being removed.
                DocumentCoverFrontInputBinFeat.SelectedOption = DocumentCoverFrontInputBinFeat.Options["lorriria:Tray1"];

                var binOptions = DocumentCoverFrontInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                // The removal list is the union of the two-way and one-way size lists from the
                // Update method.
                var pageSizeOptions1 = PageMediaSizeFeat.Options.Where(x => x.Name.Equals("psk:ISOC6Envelope") || x.Name.Equals("psk:ISODLEnvelope") || x.Name.Equals("lorriria:NorthAmericaPersonalEnvelope") || x.Name.Equals("psk:NorthAmericaNumber10Envelope") ||
                    x.Name.Equals("psk:NorthAmericaExecutive") || x.Name.Equals("psk:ISOA5") || x.Name.Equals("psk:ISOA6") || x.Name.Equals("psk:JISB6") || x.Name.Equals("psk:NorthAmericaStatement") || x.Name.Contains("UserForm")).ToList();

                // Remove all conflicts between InputBins and PageMediaSizes
                foreach (var bin in binOptions)
                {

                    foreach (var pageSize in pageSizeOptions1)
                    {
                        // Each bin/size pair is removed from both sides, which also covers pairs
                        // that were added only from the bin's side.
                        bin.RemoveConflict(new Conflict(pageSize));
                        pageSize.RemoveConflict(new Conflict(bin));
                    }

                }

                DocumentCoverFrontInputBinFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
                // Restore after change to prevent stale conflicts
                PageMediaSizeFeat.SelectedOption = origPageSize;
                DocumentCoverFrontInputBinFeat.SelectedOption = origCoverInput;

            }
        }

        /// <summary>
        /// Cover Transparency conflicts with every page size except ISOA4 and NorthAmericaLetter,
        /// UserForm sizes included.
        /// </summary>
        public void UpdatePageMediaSizeandDocumentCoverFrontMediaTypeConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var DocumentCoverFrontMediaTypeFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:MediaType"];

            if (PageMediaSizeFeat != null && DocumentCoverFrontMediaTypeFeat != null)
            {
                var mediaTypeOptions = DocumentCoverFrontMediaTypeFeat.Options.Where(x => x.Name.Equals("psk:Transparency")).ToList();
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => !x.Name.Equals("psk:ISOA4") && !x.Name.Equals("psk:NorthAmericaLetter")).ToList();

                // Add Two Way conflicts between new PageMediaSizes and DocumentCoverFrontMediaType
                foreach (var mediaType in mediaTypeOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                DocumentCoverFrontMediaTypeFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }
        /// <summary>
        /// Target-size variant of the cover media-type rule. It also excludes UsePageMediaSize from
        /// the conflicting sizes.
        /// </summary>
        public void UpdateTargetMediaSizeandDocumentCoverFrontMediaTypeConflicts()
        {
            var TargetMediaSizeFeat = Features["psk:PageScaling"]?.SubFeatures["lorriria:TargetMediaSize"];
            var DocumentCoverFrontMediaTypeFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:MediaType"];

            if (TargetMediaSizeFeat != null && DocumentCoverFrontMediaTypeFeat != null)
            {
                var mediaTypeOptions = DocumentCoverFrontMediaTypeFeat.Options.Where(x => x.Name.Equals("psk:Transparency")).ToList();
                var pageSizeOptions = TargetMediaSizeFeat.Options.Where(x => !x.Name.Equals("lorriria:UsePageMediaSize") && !x.Name.Equals("psk:ISOA4") && !x.Name.Equals("psk:NorthAmericaLetter")).ToList();

                // Add Two Way conflicts between new TargetMediaSizes and DocumentCoverFrontMediaType
                foreach (var mediaType in mediaTypeOptions)
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                        mediaType.AddTwoWayConflict(new Conflict(pageSize));
                    }
                }

                DocumentCoverFrontMediaTypeFeat.SelectedOption.RegisterConflicts();
                TargetMediaSizeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Undoes UpdatePageMediaSizeandDocumentCoverFrontMediaTypeConflicts, parking the size on
        /// NorthAmericaLetter and the cover media type on Plain during removal.
        /// </summary>
        public void RemovePageMediaSizeandDocumentCoverFrontMediaTypeConflicts()
        {
            var PageMediaSizeFeat = Features["psk:PageMediaSize"];
            var DocumentCoverFrontMediaTypeFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:MediaType"];

            if (PageMediaSizeFeat != null && DocumentCoverFrontMediaTypeFeat != null)
            {
                // Set Temporarily to avoid stale conflicts
                var origPageMediaSize = PageMediaSizeFeat.SelectedOption;
                var origPageMediaType = DocumentCoverFrontMediaTypeFeat.SelectedOption;
                PageMediaSizeFeat.SelectedOption = PageMediaSizeFeat.Options["psk:NorthAmericaLetter"];
                // Plain is not Transparency, so the parked cover type is not part of any pair
                // below. It is restored after registration.
                DocumentCoverFrontMediaTypeFeat.SelectedOption = DocumentCoverFrontMediaTypeFeat.Options["psk:Plain"];

                var mediaTypeOptions = DocumentCoverFrontMediaTypeFeat.Options.Where(x => x.Name.Equals("psk:Transparency")).ToList();
                var pageSizeOptions = PageMediaSizeFeat.Options.Where(x => !x.Name.Equals("psk:ISOA4") && !x.Name.Equals("psk:NorthAmericaLetter")).ToList();

                // Remove all conflicts between new PageMediaSizes and DocumentCoverFrontMediaType
                foreach (var mediaType in mediaTypeOptions )
                {
                    foreach (var pageSize in pageSizeOptions)
                    {
                       // Each pair is removed from both the media-type side and the size side in
                       // one step.
                       mediaType.RemoveConflict(new Conflict(pageSize));
                       pageSize.RemoveConflict(new Conflict(mediaType));
                    }
                }

                DocumentCoverFrontMediaTypeFeat.SelectedOption.RegisterConflicts();
                PageMediaSizeFeat.SelectedOption.RegisterConflicts();
                // Restore after changes to Prevent stale conflicts
                PageMediaSizeFeat.SelectedOption = origPageMediaSize;
                DocumentCoverFrontMediaTypeFeat.SelectedOption = origPageMediaType;
            }
        }

        /// <summary>
        /// Applies the job media-type booklet rule to the front cover. Every cover media type
        /// except Plain, specialPaper and recycled conflicts with BookletDuplex, with two-sided
        /// duplex options and with non-None bindings.
        /// </summary>
        public void UpdateDocumentCoverFrontMediaTypeandBookletDuplexConflicts()
        {
            // Returns null when the cover feature is absent, so the null check below skips the
            // whole method.
            var DocumentCoverFrontMediaTypeFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:MediaType"];
            var JobDuplexAllDocumentsContiguouslyFeat = Features["psk:JobDuplexAllDocumentsContiguously"];
            var BindingFeat = Features["vm:Binding"];
            var BookletDuplexFeat = Features["vm:BookletDuplex"] as BookletDuplexViewModel;

            if (DocumentCoverFrontMediaTypeFeat != null && BookletDuplexFeat != null && JobDuplexAllDocumentsContiguouslyFeat != null && BindingFeat != null)
            {
                var bindingOptions = BindingFeat.Options.Where(x => !x.Name.Equals("psk:None")).ToList();
                var jobDuplexOptions = JobDuplexAllDocumentsContiguouslyFeat.Options.Where(x => !x.Name.Equals("psk:OneSided")).ToList();
                // Uses the same exclusions as the job media-type rule, so the job and the cover
                // allow the same three types with booklet or two-sided output.
                var mediaTypeOptions = DocumentCoverFrontMediaTypeFeat.Options.Where(x => !x.Name.Equals("psk:Plain") && !x.Name.Equals("lorriria:specialPaper") && !x.Name.Equals("lorriria:recycled")).ToList();

                // Add Two Way conflicts between cover MediaTypes and BookletDuplex
                foreach (var mediaType in mediaTypeOptions)
                {
                    mediaType.AddTwoWayConflict(new Conflict(BookletDuplexFeat));
                }

                // Add Two Way Conflicts between JobDuplexAllDocumentsContiguously and cover MediaType
                foreach (var duplex in jobDuplexOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        duplex.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }

                // Add Two Way Conflicts between Binding and cover MediaType
                foreach (var binding in bindingOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        binding.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }
                BindingFeat.SelectedOption.RegisterConflicts();
                JobDuplexAllDocumentsContiguouslyFeat.SelectedOption.RegisterConflicts();
                BookletDuplexFeat.SelectedOption.RegisterConflicts();
                DocumentCoverFrontMediaTypeFeat.SelectedOption.RegisterConflicts();
            }
        }

        /// <summary>
        /// Links the cover's tray choice to its media type. Cover trays 2 to 5 conflict two-way
        /// with every cover media type except Plain, Side, specialPaper and recycled.
        /// </summary>
        public void UpdateDocumentCoverFrontInputBinandDocumentCoverFrontMediaTypeConflicts()
        {
            var DocumentCoverFrontMediaTypeFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:MediaType"];
            // Both sub-features come from the same cover feature. If it is absent, both lookups
            // return null and nothing is done.
            var DocumentCoverFrontInputBinFeat = Features["lorriria:DocumentCoverFront"]?.SubFeatures["lorriria:InputBin"];

            if (DocumentCoverFrontMediaTypeFeat != null && DocumentCoverFrontInputBinFeat != null)
            {
                var binOptions = DocumentCoverFrontInputBinFeat.Options.Where(x => x.Name.Equals("lorriria:Tray2") || x.Name.Equals("lorriria:Tray3") || x.Name.Equals("lorriria:Tray4") || x.Name.Equals("lorriria:Tray5")).ToList();
                // Tray1 and any bin not named in the tray list stay free of these media-type
                // conflicts.
                var mediaTypeOptions = DocumentCoverFrontMediaTypeFeat.Options.Where(x => !x.Name.Equals("psk:Plain") && !x.Name.Equals("lorriria:Side") && !x.Name.Equals("lorriria:specialPaper") && !x.Name.Equals("lorriria:recycled")).ToList();

                // Add Two Way conflicts between JobInputBins and DocumentCoverFront MediaTypes
                foreach (var bin in binOptions)
                {
                    foreach (var mediaType in mediaTypeOptions)
                    {
                        bin.AddTwoWayConflict(new Conflict(mediaType));
                    }
                }

                // Both cover sub-features register from their selected options after all pairs are
                // added.
                DocumentCoverFrontInputBinFeat.SelectedOption.RegisterConflicts();
                DocumentCoverFrontMediaTypeFeat.SelectedOption.RegisterConflicts();
            }
        }
    }
}
