"Factor_DL_Ult" 1.2
"Factor_DL_Service" 1
"Factor_DL_Ult1" 1.4
"Factor_DL_Service1" 1
"Factor_DL_Ult2" 0
"Factor_DL_Service2" 0
"Factor_DL_Ult3" 0
"Factor_DL_Service3" 0
"Factor_SDL_Ult" 1.2
"Factor_SDL_Service" 1
"Factor_SDL_Ult1" 1.4
"Factor_SDL_Service1" 1
"Factor_SDL_Ult2" 0
"Factor_SDL_Service2" 0
"Factor_SDL_Ult3" 0
"Factor_SDL_Service3" 0
"Factor_LL_Ult" 1.6
"Factor_LL_Service" 1
"Factor_LL_Ult1" 0
"Factor_LL_Service1" 0.3
"Factor_LL_Ult2" 0
"Factor_LL_Service2" 0
"Factor_LL_Ult3" 0
"Factor_LL_Service3" 0
"Factor_X_Ult" 0
"Factor_X_Service" 0
"Factor_X_Ult1" 0
"Factor_X_Service1" 0
"Factor_X_Ult2" 0
"Factor_X_Service2" 0
"Factor_X_Ult3" 0
"Factor_X_Service3" 0
"Factor_Sec_Ult" 1
"Factor_Sec_Ult1" 1
"Factor_Sec_Ult2" 0
"Factor_Sec_Ult3" 0
"Factor_PT_Service" 1
"Factor_PT_Service1" 1
"Factor_PT_Service2" 0
"Factor_PT_Service3" 0
"Factor_DL_Ini" 1
"Factor_SDL_Ini" 0
"Factor_LL_Ini" 0
"Factor_X_Ini" 0
"Factor_PT_Ini" 1.15
Conc-V*D
VOLUME 1872.00 ft3
BASE REINFORCEMENT
RSPAN_1 - - - - - SPAN 1 - LOC RLOC_TOP - - FROM 22.50 - - QTY 6 - - SIZE 5 - - COVER 1.00 - - LENGTH 6.00 - - AREA 0.31 ISO_BAR
RSPAN_2 - - - - - SPAN 2 - LOC RLOC_BOT - - FROM 3.00 - - QTY 4 - - SIZE 5 - - COVER 1.00 - - LENGTH 20.00 - - AREA 0.31 ISO_BAR
END
