/*
 * Builds a zipped UDX case package from collected dental case data. A caller first calls
 * CollectRequiredData once per item, which files the case metadata, the jaw model dictionary and
 * the margin line dictionary under the case id. SerializeData then writes each known model as a
 * PLY entry into a zip. It also builds a UDX object tree describing the patient, order, scans,
 * margin lines, missing teeth and restorations, and stores that tree as XML in the same zip. Reset
 * drops a case's collected data so the same id can be collected again.
 */
namespace Evvovik.DataExchange.UDXSerializer
{
	using ICSharpCode.SharpZipLib.Zip;
	using Evvovik.DataExchange.Api.Blobs;
	using Evvovik.DataExchange.Api.Exceptions;
	using Evvovik.DataExchange.Api.Extensions;
	using Evvovik.DataExchange.Api.Interfaces;
	using Evvovik.DataExchange.Api.Model;
	using Evvovik.DataExchange.Api.Schemas.Dxd;
	using Evvovik.DataExchange.Common.Types;
	using Evvovik.DataExchange.UDXSerializer.Schema;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Xml.Serialization;

	public class UDXFormatter : FormatterBase
	{
		/// <summary>
		/// Identifies the output format this formatter produces.
		/// </summary>
		public static readonly CadCamOutputFormat ID = CadCamOutputFormat.UDX;
		/// <summary>
		/// Shared by all instances and set to Universal numbering, which matches the UNIVERSAL
		/// tooth numbering method declared in the order catalog; it converts margin tooth
		/// references to that numbering.
		/// </summary>
		private static OdontogramHelper OdontogramInfo = new OdontogramHelper { Odontogram = OdontogramHelper.SiEOdontogramType.Universal };

		/// <summary>
		/// Per case: model key, such as "UpperJaw", to model object; keys are matched against the
		/// names built in CollectModelData.
		/// </summary>
		private Dictionary<Guid, Dictionary<string, object>> Models;
		/// <summary>
		/// Per case: margin line file name to line object; values are read as DotStream when margin
		/// lines are written.
		/// </summary>
		private Dictionary<Guid, Dictionary<string, object>> Lines;
		/// <summary>
		/// Per case metadata; its Ref tree supplies patient, dentist, restorations and line payload
		/// data.
		/// </summary>
		private Dictionary<Guid, DxdModel> DentalCase;
		private Dictionary<Guid, string> Files;
		/// <summary>
		/// Divisor applied to each margin spline coordinate; a coordinate of 80 is written as 2.
		/// </summary>
		private const float NANO_25_TO_MM_FACTOR = 40f;

		public UDXFormatter() : base()
		{
			Models = new Dictionary<Guid, Dictionary<string, object>>();
			Lines = new Dictionary<Guid, Dictionary<string, object>>();
			DentalCase = new Dictionary<Guid, DxdModel>();
			Files = new Dictionary<Guid, string>();
		}

		public override void CollectRequiredData(Guid caseId, CadCamFormatItem item, Tuple<DxdModel, Dictionary<string, object>, Dictionary<string, object>> data, IProgress progress)
		{
			// Dictionary.Add throws if metadata for this case was already collected without a
			// Reset in between.
			if (item == CadCamFormatItem.Metadata)
			{
				DentalCase.Add(caseId, data.Item1);
			}

			if (item == CadCamFormatItem.LowerJaw || item == CadCamFormatItem.UpperJaw)
			{
				// Both jaws arrive under the same case id; only the first jaw item's model
				// dictionary is stored, and later ones for that case are ignored.
				if (!Models.ContainsKey(caseId))
				{
					Models.Add(caseId, data.Item2);
				}
			}

			if (item == CadCamFormatItem.MarginLine)
			{
				// A second margin line item for the same case throws, as Add rejects duplicate
				// keys.
				Lines.Add(caseId, data.Item3);
			}
		}

		public override void SerializeData(Stream pData, Guid caseId, IProgress progress)
		{
			// Metadata, a jaw and a margin line item must all have been collected for caseId; a
			// missing one makes these lookups throw KeyNotFoundException.
			DxdModel dentalCase = DentalCase[caseId];

			Dictionary<string, object> models = Models[caseId];
			var lines = Lines[caseId];

			// Each tuple holds the model key, the file name suffix and a slot for the full file
			// name, which is still null here and is filled in the loop below.
			var meshFiles = CollectModelData(models);

			// 65536 is the buffer size; disposing the zip stream finishes the archive, so every
			// entry and the comment must be written inside this block.
			using (ZipOutputStream zipOutputStream = new ZipOutputStream(pData, 65536))
			{
				// Level 2 on SharpZipLib's 0 to 9 scale, so light compression.
				zipOutputStream.SetLevel(2);

				// Taken once so the entry names and the UDX submission date share the same moment.
				DateTime time = DateTime.UtcNow;

				// Shared prefix for every entry: the UTC date as yyyy-MM-dd followed by _00001_01.
				// A mesh with suffix -upperjaw becomes prefix plus "-upperjaw.ply", and the XML
				// becomes prefix plus ".UDX".
				string name = string.Format("{0}_{1}_{2}", time.ToString("yyyy-MM-dd"), "00001", "01");

				// store scans in UDX
				if (models.Count >= 1)
				{
					// State passed by reference to WriteModelsAsTexturedPLY so it carries over
					// from one mesh to the next.
					bool lastItem = false;

					MemoryStream prevStream = null;

					progress.Increase(10);

					for (int i = 0; i < meshFiles.Length; i++)
					{
						Tuple<string, string, string> tmpValue = meshFiles[i];
						string modelName = tmpValue.Item1;
						string nameModifier = tmpValue.Item2;
						// Records the entry name in the array so the file catalog built later
						// names the same PLY entry that is written next.
						meshFiles[i] = new Tuple<string, string, string>(tmpValue.Item1, tmpValue.Item2, name + nameModifier + ".ply");

						WriteModelsAsTexturedPLY(progress, models, zipOutputStream, name, nameModifier, modelName, ref lastItem, ref prevStream);
					}
					progress.Increase(40);
				}

				// Tooth tree built from the case restorations and models; GenerateUDXInfo reads
				// its numbered positions and its -1 entry.
				var odontogramTree = new DxdOdontogram(dentalCase.Ref, OdontogramInfo, models);

				UDX udxSchema = GenerateUDXInfo(caseId, progress, dentalCase, time, odontogramTree, models, meshFiles);

				progress.Increase(80);
				using (MemoryStream ms = new MemoryStream())
				{
					// The UDX tree is serialized into memory first and then copied into a zip
					// entry named after the shared prefix.
					XmlSerializer serializer = new XmlSerializer(typeof(UDX));
					serializer.Serialize(ms, udxSchema);

					WriteToZipStream(name + ".UDX", zipOutputStream, ms);
					progress.Increase(90);
				}

				// The comment is set before the using block disposes the stream, because the
				// archive's closing directory that carries it is written on dispose; it holds
				// "CRC:" followed by the stream's Length value.
				zipOutputStream.Flush();
				zipOutputStream.SetComment("CRC:" + zipOutputStream.Length);
			}
		}

		/// <summary>
		/// Builds the tree in a fixed order: basic info first, then submission and catalogs, which
		/// create the OrderCatalog[0] that later steps write into. Scans with margin lines come
		/// next, then missing teeth, and finally one product per parent restoration.
		/// </summary>
		private UDX GenerateUDXInfo(Guid caseId, IProgress progress, DxdModel dentalCase, DateTime fileDate, DxdOdontogram odontogramTree, Dictionary<string, object> models, Tuple<string, string, string>[] meshValues)
		{
			UDX udxSchema = GenerateUDXBasicInfo(caseId, progress, dentalCase, fileDate);

			GenerateUDXSubmissionAndCatalogs(udxSchema, dentalCase);

			var missingTeethList = new List<ToothData>();
			var preparedTeethList = new List<ToothData>();
			var parentsList = new List<KeyValuePair<string, ComplexRestorationType>>();

			GenerateTeethLists(odontogramTree, preparedTeethList, missingTeethList, parentsList);

			AddScanDataAndLines(udxSchema, caseId, dentalCase, odontogramTree, meshValues, preparedTeethList);

			AddMissingTeeth(udxSchema, missingTeethList);

			// Each parent restoration becomes one product in the single order, in parentsList
			// order, with exactly one restoration.
			var parentsCount = parentsList.Count;
			if (parentsCount > 0)
			{
				int i = 0;

				udxSchema.Catalogs.OrderCatalog[0].Products = new OrderTypeDefProduct[parentsCount];

				foreach (var item in parentsList)
				{
					udxSchema.Catalogs.OrderCatalog[0].Products[i] = new OrderTypeDefProduct();
					udxSchema.Catalogs.OrderCatalog[0].Products[i].Restorations = new RestorationType[1];

					var restorations = udxSchema.Catalogs.OrderCatalog[0].Products[i].Restorations;

					// One referenced element makes a SINGLE restoration and more make a BRIDGE;
					// with none, the restoration slot stays null and no material is set.
					var childCount = item.Value.RefElements.Length;

					if (childCount > 0)
					{
						restorations[0] = new RestorationType();
						restorations[0].RestorationType1Specified = true;
						restorations[0].RestorationType1 = childCount == 1 ? RestorationTypeRestorationType.SINGLE : RestorationTypeRestorationType.BRIDGE;
						restorations[0].RestorationSequenceID = 1.ToString();

						MaterialType parentMaterial = new MaterialType();

						restorations[0].Teeth = new RestorationTypeTooth[childCount];
						for (int j = 0; j < childCount; j++)
						{
							var elem = item.Value.RefElements[j];

							// A Child reference is matched to a prepared tooth by comparing the
							// second value of its Item array with the tooth Id; slots for
							// non-Child references or unmatched ids stay null.
							if (elem.referenceType.ToString() == "Child")
							{
								foreach (var toothData in preparedTeethList)
								{
									if (((object[])((DocRefElementType)elem).Item)[1].ToString() == toothData.Id)
									{
										restorations[0].Teeth[j] = new RestorationTypeTooth();
										restorations[0].Teeth[j].Number = toothData.ToothNoADA.ToString();
										restorations[0].Teeth[j].Components = new RestorationTypeToothComponent[1];
										restorations[0].Teeth[j].Components[0] = new RestorationTypeToothComponent();
										restorations[0].Teeth[j].Components[0].UId = Guid.NewGuid().ToString("D");
										restorations[0].Teeth[j].Components[0].ComponentTypeSpecified = true;
										restorations[0].Teeth[j].Components[0].ComponentType = ConvertUDXComponentType(toothData.ExtendedData);
										// Only abutment teeth get implant data. The system, scan
										// body and base names come from the abutment definition,
										// and a Framework design mode means screw retained while
										// anything else means cement retained.
										if (toothData.ExtendedData.PreparationType == "Abutment")
										{
											restorations[0].Teeth[j].Implant = new ImplantTypeDef
											{
												Manufacturer = "",
												Supplier = "",
												System = toothData.AbutmentDefinition.Implant.DBGlobalName,
												Size = new decimal(),
												Material = "",

												ScanBodyName = toothData.AbutmentDefinition.ScanBody.DBGlobalName,
												ScanBodyPart = toothData.AbutmentDefinition.TiBase.DBGlobalName,

												RetentionMethod = (toothData.AbutmentDefinition.Tooth.designMode == "Framework") ? RetentionMethodTypeDef.ScrewRetained : RetentionMethodTypeDef.CementRetained,

												BodyMaterialType = "",
												InterfaceMaterialType = "",
												ImplantBarID = ""
											};
										}
										// Overwritten for each matched child, so the product
										// material comes from the last matched tooth.
										parentMaterial = toothData.Details.ProductionOrder.Material;

										break;
									}
								}
							}
						}
						// Unrecognized class names map to Undefined, which leaves the product
						// without a material.
						string productMaterialClass = ConvertUDXMaterialClass(parentMaterial.MaterialTypeName);
						if (productMaterialClass != "Undefined")
						{
							udxSchema.Catalogs.OrderCatalog[0].Products[i].Material = new ProductMaterialTypeDef()
							{
								Class = productMaterialClass,
								Brand = ""
							};
						}
					}
					i++;
				}
			}

			return udxSchema;
		}

		/// <summary>
		/// Passes the six known class names through unchanged and maps any other value, including
		/// null, to Undefined.
		/// </summary>
		private static string ConvertUDXMaterialClass(string dxdMaterialClass)
		{
			switch (dxdMaterialClass)
			{
				case "Glass Ceramic":
					return "Glass Ceramic";

				case "Resin":
					return "Resin";

				case "Titanium":
					return "Titanium";

				case "Zirconium Oxide":
					return "Zirconium Oxide";

				case "Precious Metal":
					return "Precious Metal";

				case "Non Precious Metal":
					return "Non Precious Metal";

				default:
					return "Undefined";
			}
		}

		/// <summary>
		/// Writes one Edentulous entry per missing tooth. Items and ItemsElementName are parallel
		/// arrays, so index i of one names the element kind of index i of the other. With no
		/// missing teeth, TeethInfo is left unset.
		/// </summary>
		private void AddMissingTeeth(UDX udxSchema, List<ToothData> missingTeethList)
		{
			if (missingTeethList.Count > 0)
			{
				udxSchema.Catalogs.OrderCatalog[0].TeethInfo = new OrderTypeDefTeethInfo
				{
					Items = new ToothTypeDef[missingTeethList.Count],
					ItemsElementName = new ItemsChoiceType[missingTeethList.Count]
				};
				int i = 0;
				foreach (var toothData in missingTeethList)
				{
					udxSchema.Catalogs.OrderCatalog[0].TeethInfo.ItemsElementName[i] = ItemsChoiceType.Edentulous;
					udxSchema.Catalogs.OrderCatalog[0].TeethInfo.Items[i] = new ToothTypeDef() { Number = toothData.ToothNoADA.ToString() };
					i++;
				}
			}
		}

		/// <summary>
		/// For every mesh, links three entries by fresh ids: a file catalog entry naming the PLY, a
		/// CAD scan that points to that file, and an order scan that points to that scan.
		/// </summary>
		private void AddScanDataAndLines(UDX udxSchema, Guid caseId, DxdModel dentalCase, DxdOdontogram odontogramTree, Tuple<string, string, string>[] meshValues, List<ToothData> preparedTeethList)
		{
			udxSchema.Catalogs.FileCatalog = new FileCatalogTypeDefUdxFile[meshValues.Length];
			udxSchema.Catalogs.CadDataCatalog = new CadDataCatalogTypeDef();
			udxSchema.Catalogs.CadDataCatalog.Scans = new CadScanTypeDef[meshValues.Length];
			udxSchema.Catalogs.OrderCatalog[0].Scans = new OrderTypeDefScan[meshValues.Length];

			int i = 0;
			foreach (var item in meshValues)
			{
				var udxFileGUId = Guid.NewGuid().ToString("D");
				var udxScanGUID = Guid.NewGuid().ToString("D");

				udxSchema.Catalogs.FileCatalog[i] = new FileCatalogTypeDefUdxFile
				{
					UId = udxFileGUId,
					Name = item.Item3,
					FileType = "ply",
					FileContentTypeSpecified = true,
					FileContentType = FileContentTypeDef.SCAN
				};

				udxSchema.Catalogs.CadDataCatalog.Scans[i] = new CadScanTypeDef
				{
					UId = udxScanGUID,
					ScanType = ScanTypeDef.IMPRESSION
				};
				udxSchema.Catalogs.CadDataCatalog.Scans[i].ScanFiles = new DataFileTypeDef[1];
				udxSchema.Catalogs.CadDataCatalog.Scans[i].ScanFiles[0] = new DataFileTypeDef
				{
					refId = udxFileGUId
				};

				udxSchema.Catalogs.OrderCatalog[0].Scans[i] = new OrderTypeDefScan
				{
					refId = udxScanGUID
				};

				// Counts prepared teeth per jaw by ADA number, 1 to 16 upper and 17 to 32 lower;
				// teeth 3, 14 and 19 give 2 upper and 1 lower. The count sizes the tooth array
				// that AddToothToScanJaw fills.
				int upperJawTeeth = 0;
				int lowerJawTeeth = 0;

				foreach (var toothData in preparedTeethList)
				{
					if (toothData.ToothNoADA > 0 && toothData.ToothNoADA <= 16)
					{
						upperJawTeeth++;
					}
					else if (toothData.ToothNoADA > 16 && toothData.ToothNoADA <= 32)
					{
						lowerJawTeeth++;
					}
				}

				// Only the plain jaw meshes receive tooth and margin data; scan body, gingiva and
				// other meshes keep just their file link.
				if (item.Item1 == "UpperJaw" && upperJawTeeth > 0)
				{
					AddToothToScanJaw(caseId, udxSchema, dentalCase, item.Item1, i, upperJawTeeth, preparedTeethList, odontogramTree);
				}
				else if (item.Item1 == "LowerJaw" && lowerJawTeeth > 0)
				{
					AddToothToScanJaw(caseId, udxSchema, dentalCase, item.Item1, i, lowerJawTeeth, preparedTeethList, odontogramTree);
				}

				i++;
			}
		}

		/// <summary>
		/// Maps a margin line to an ADA tooth number in two hops. The line's file name gives a
		/// payload id from the case line list, and a simple restoration margin with that payloadRef
		/// gives the tooth reference, which the shared odontogram helper converts. Returns 0 when
		/// either hop finds nothing.
		/// </summary>
		private int GetToothNumberFromLinePayload(KeyValuePair<string, object> constLine, DxdModel dentalCase)
		{
			var lineFileName = constLine.Key;

			var dotPayloadID = 0;

			foreach (LinePayloadType md in dentalCase.Lines)
			{
				if (lineFileName == md.FileName)
				{
					dotPayloadID = md.payloadID;
					break;
				}
			}

			if (dotPayloadID == 0)
			{
				return 0;
			}

			var dotToothRef = 0;

			// The break leaves only the margin loop; later restorations are still scanned, so the
			// last matching margin decides the tooth.
			foreach (LRestorationsType item in dentalCase.Ref.Restorations)
			{
				if (item.Item.GetType().Equals(typeof(SimpleRestorationType)))
				{
					var simpleRestorationType = ((SimpleRestorationType) item.Item);

					if (simpleRestorationType.Margin != null)
					{
						MarginType[] margin = simpleRestorationType.Margin;
						foreach (var itemDot in margin)
						{
							if (itemDot.payloadRef == dotPayloadID)
							{
								dotToothRef = itemDot.toothRef;
								break;
							}
						}
					}
				}
			}

			if (dotToothRef == 0)
			{
				return 0;
			}

			return OdontogramInfo.InternationalToAmerican(dotToothRef);
		}

		/// <summary>
		/// Walks odontogram positions 1 to 32 in ascending order and sorts each present tooth into
		/// missing or prepared by its preparation type; the Contains checks keep one entry per
		/// ToothData object. Position -1 holds case-wide data whose Parent entries become the
		/// parent restorations.
		/// </summary>
		private void GenerateTeethLists(DxdOdontogram odontogramTree, List<ToothData> preparedTeethList, List<ToothData> missingTeethList, List<KeyValuePair<string, ComplexRestorationType>> parentsList)
		{
			List<ToothData> dxdDataList = new List<ToothData>();

			for (int i = 1; i <= 32; i++)
			{
				if (odontogramTree.Data.Contains(i))
				{
					dxdDataList.Add(odontogramTree.Data[i].Data);
				}
			}

			foreach (var toothData in dxdDataList)
			{
				if (toothData.RestorationDefinition.PreparationType == "Missing")
				{
					if (!missingTeethList.Contains(toothData))
					{
						missingTeethList.Add(toothData);
					}
				}
				else
				{
					if (!preparedTeethList.Contains(toothData))
					{
						preparedTeethList.Add(toothData);
					}
				}
			}

			if (odontogramTree.Data.Contains(-1))
			{
				ToothData generalCaseData = null;

				generalCaseData = odontogramTree.Data[-1].Data;

				if (generalCaseData.Parents.Count > 0)
				{
					foreach (var item in generalCaseData.Parents)
					{
						if (item.Value.type == "Parent")
							parentsList.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Maps the five known preparation types to component types; any other value falls through
		/// to OTHER.
		/// </summary>
		private static RestorationTypeToothComponentComponentType ConvertUDXComponentType(ComplexRestorationType complexRestorationType)
		{
			switch (complexRestorationType.PreparationType)
			{
				case "Crown":
					return RestorationTypeToothComponentComponentType.CROWN;

				case "Inlay":
					return RestorationTypeToothComponentComponentType.INLAY;

				case "Veneer":
					return RestorationTypeToothComponentComponentType.VENEER;

				case "Abutment":
					return RestorationTypeToothComponentComponentType.ABUTMENT;

				case "Pontic":
					return RestorationTypeToothComponentComponentType.PONTIC;
			}
			return RestorationTypeToothComponentComponentType.OTHER;
		}

		/// <summary>
		/// Fills numberOfPreparedTeeth tooth slots of the given scan with the named jaw's teeth, in
		/// prepared list order, and attaches each tooth's margin line. Every collected line is
		/// mapped to a tooth number, so when several lines map to one tooth the last one wins.
		/// </summary>
		private void AddToothToScanJaw(Guid caseId, UDX udxSchema, DxdModel dentalCase, string jawName, int meshNumber, int numberOfPreparedTeeth, List<ToothData> preparedTeethList, DxdOdontogram odontogramTree)
		{
			var lines = Lines[caseId];

			udxSchema.Catalogs.CadDataCatalog.Scans[meshNumber].Teeth = new CadScanTypeDefTooth[numberOfPreparedTeeth];
			int j = 0;

			foreach (var toothData in preparedTeethList)
			{
				//ADA teeth for upperJaw are [1,16], for lowerJaw [17, 32]

				if ((jawName == "UpperJaw" && toothData.ToothNoADA <= 16) || (jawName == "LowerJaw" && toothData.ToothNoADA > 16))
				{
					udxSchema.Catalogs.CadDataCatalog.Scans[meshNumber].Teeth[j] = new CadScanTypeDefTooth();
					udxSchema.Catalogs.CadDataCatalog.Scans[meshNumber].Teeth[j].Number = toothData.ToothNoADA.ToString();

					foreach (var constLine in lines)
					{
						var toothNumber = GetToothNumberFromLinePayload(constLine, dentalCase);

						if (toothNumber == toothData.ToothNoADA)
						{
							// Each vertex is divided by the scale factor and numbered by its index
							// in SeqId; an X of 400 becomes 10.
							var dotData = ((DotStream) constLine.Value);

							udxSchema.Catalogs.CadDataCatalog.Scans[meshNumber].Teeth[j].MarginLine = new OrderedPoint3DTypeDef[dotData.HermiteSplineVertexCount];
							for (int n = 0; n < dotData.HermiteSplineVertexCount; n++)
							{
								udxSchema.Catalogs.CadDataCatalog.Scans[meshNumber].Teeth[j].MarginLine[n] = new OrderedPoint3DTypeDef()
								{
									xSpecified = true,
									x = dotData.SplineVertexes[n].X / NANO_25_TO_MM_FACTOR,

									ySpecified = true,
									y = dotData.SplineVertexes[n].Y / NANO_25_TO_MM_FACTOR,

									zSpecified = true,
									z = dotData.SplineVertexes[n].Z / NANO_25_TO_MM_FACTOR,

									SeqId = n.ToString()
								};
							}
						}
					}

					j++;
				}
			}
		}

		/// <summary>
		/// The UDX id is the case id itself, while submission and originator get fresh ids on every
		/// call; the submission date is the same moment used in the zip entry names.
		/// </summary>
		private UDX GenerateUDXBasicInfo(Guid caseId, IProgress progress, DxdModel dentalCase, DateTime fileDate)
		{
			UDX udxSchema = new UDX()
			{
				UDXGUID = caseId.ToString("D")
			};

			udxSchema.Submission = new UDXSubmission
			{
				UId = Guid.NewGuid().ToString("D"),
				DateUTCSubmitted = fileDate
			};
			udxSchema.Submission.Originator = new UDXSubmissionOriginator
			{
				UId = Guid.NewGuid().ToString("D"),
				Name = "ValtaraEvvovik",
				BusinessType = UDXBusinessTypeDef.DOC
			};
			udxSchema.Submission.Broker = new UDXSubmissionBroker
			{
				Name = "ConnectCaseCenter Inbox",
				BusinessType = UDXBusinessTypeDef.SRV
			};
			return udxSchema;
		}

		/// <summary>
		/// Generates four ids that tie the tree together. The case points to the patient and order
		/// ids, the patient catalog and id map reuse the patient id, and the order catalog entry
		/// uses the order id and points to the doctor id. It creates Catalogs and OrderCatalog[0],
		/// so it must run before any step that writes scans, teeth or products. Returns true in
		/// every case.
		/// </summary>
		private bool GenerateUDXSubmissionAndCatalogs(UDX udxSchema, DxdModel dentalCase)
		{
			var submissionGUId = Guid.NewGuid().ToString("D");
			var patientGUId = Guid.NewGuid().ToString("D");
			var orderGUId = Guid.NewGuid().ToString("D");
			var doctorGUId = Guid.NewGuid().ToString("D");

			udxSchema.Submission.Cases = new CaseTypeDef[1];
			udxSchema.Submission.Cases[0] = new CaseTypeDef()
			{
				UId = submissionGUId,
				Patient = new CaseTypeDefPatient()
				{
					refId = patientGUId
				}
			};

			udxSchema.Submission.Cases[0].Orders = new CaseTypeDefOrders();
			udxSchema.Submission.Cases[0].Orders.Order = new CaseTypeDefOrdersOrder[1];
			udxSchema.Submission.Cases[0].Orders.Order[0] = new CaseTypeDefOrdersOrder
			{
				refId = orderGUId
			};

			udxSchema.Catalogs = new UDXCatalogs();

			udxSchema.Catalogs.PatientCatalog = new UDXCatalogsPatient[1];

			udxSchema.Catalogs.PatientCatalog[0] = new UDXCatalogsPatient
			{
				UId = patientGUId,
				FirstName = dentalCase.Ref.Patient.FirstName,
				LastName = dentalCase.Ref.Patient.LastName
			};
			if (dentalCase.Ref.Patient.DateOfBirth != null)
			{
				udxSchema.Catalogs.PatientCatalog[0].DateOfBirthSpecified = true;
				udxSchema.Catalogs.PatientCatalog[0].DateOfBirth = new DateTime(dentalCase.Ref.Patient.DateOfBirth.year, dentalCase.Ref.Patient.DateOfBirth.month, dentalCase.Ref.Patient.DateOfBirth.day);
			}
			// The external patient id is recorded as a private alternate id mapped onto the
			// generated patient id.
			if (dentalCase.Ref.Patient.PatientID != null)
			{
				udxSchema.Catalogs.IdMapCatalog = new UDXCatalogsIdMapItem[1];
				udxSchema.Catalogs.IdMapCatalog[0] = new UDXCatalogsIdMapItem()
				{
					UId = patientGUId
				};

				udxSchema.Catalogs.IdMapCatalog[0].AlternateId = new UDXCatalogsIdMapItemAlternateId[1];
				udxSchema.Catalogs.IdMapCatalog[0].AlternateId[0] = new UDXCatalogsIdMapItemAlternateId()
				{
					IdRole = UDXCatalogsIdMapItemAlternateIdIdRole.Private,
					SourceSystem = "ValtaraEvvovik PatientID",
					IdValue = dentalCase.Ref.Patient.PatientID
				};
			}

			if (dentalCase.Ref.Dentist != null)
			{
				udxSchema.Catalogs.DoctorCatalog = new UDXCatalogsDoctor[1];
				udxSchema.Catalogs.DoctorCatalog[0] = new UDXCatalogsDoctor
				{
					UId = doctorGUId,
					LastName = dentalCase.Ref.Dentist.Name
				};
			}

			udxSchema.Catalogs.OrderCatalog = new UDXCatalogsOrder[1];
			udxSchema.Catalogs.OrderCatalog[0] = new UDXCatalogsOrder
			{
				UId = orderGUId,
				OrderType = OrderTypeDefOrderType.FIXED,
				ToothNumberingMethod = ToothNumberingMethodTypeDef.UNIVERSAL,
				Doctors = new OrderTypeDefDoctor[1]
			};
			udxSchema.Catalogs.OrderCatalog[0].Doctors[0] = new OrderTypeDefDoctor()
			{
				refId = doctorGUId
			};
			return true;
		}

		/// <summary>
		/// Walks the model type enum in declaration order, drops the first four characters of each
		/// name and keeps those present as keys in models, so the output order follows the enum
		/// rather than the dictionary. Each kept key gets its file suffix, and the full file name
		/// is left null for the caller.
		/// </summary>
		private static Tuple<string, string, string>[] CollectModelData(Dictionary<string, object> models)
		{
			var modelTypes = Enum.GetNames(typeof(EModelType));

			var result = new List<Tuple<string, string, string>>(models.Count);

			for (int i = 0; i < modelTypes.Length; i++)
			{
				var modelType = modelTypes[i].Substring(4);

				if (models.ContainsKey(modelType))
				{
					switch (modelType)
					{
						case "LowerJaw":
							result.Add(new Tuple<string, string, string>("LowerJaw", "-lowerjaw", null));
							break;

						case "UpperJaw":
							result.Add(new Tuple<string, string, string>("UpperJaw", "-upperjaw", null));
							break;

						case "ScanbodyLower":
							result.Add(new Tuple<string, string, string>("ScanbodyLower", "-lowerjaw-marker", null));
							break;

						case "ScanbodyUpper":
							result.Add(new Tuple<string, string, string>("ScanbodyUpper", "-upperjaw-marker", null));
							break;

						case "GingivaMaskLower":
							result.Add(new Tuple<string, string, string>("GingivaMaskLower", "-lowerjaw-gingiva", null));
							break;

						case "GingivaMaskUpper":
							result.Add(new Tuple<string, string, string>("GingivaMaskUpper", "-upperjaw-gingiva", null));
							break;

						case "BiogenRefLower":
							result.Add(new Tuple<string, string, string>("BiogenRefLower", "-lowerjaw-situ", null));
							break;

						case "BiogenRefUpper":
							result.Add(new Tuple<string, string, string>("BiogenRefUpper", "-upperjaw-situ", null));
							break;

						case "PreOpLower":
							result.Add(new Tuple<string, string, string>("PreOpLower", "-lowerjaw-situ", null));
							break;

						case "PreOpUpper":
							result.Add(new Tuple<string, string, string>("PreOpUpper", "-upperjaw-situ", null));
							break;
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Remove ignores absent keys, so resetting a case that was never collected does nothing.
		/// Clearing is needed before the same case id is collected again, because metadata and line
		/// collection use Add.
		/// </summary>
		public override void Reset(Guid caseId)
		{
			DentalCase.Remove(caseId);
			Models.Remove(caseId);
			Lines.Remove(caseId);
		}
	}
}
