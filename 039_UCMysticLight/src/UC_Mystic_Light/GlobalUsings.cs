// Classes of other parts that this part's files name without their namespace.
global using CGIFParse = UC_Coreliquid.CGIFParse;
